using System;

using UnityEngine;

/// <summary>
/// Defines an entity that does modify a user's score in a way so that the modifications can be
/// applied after the score was applied by a level itself.
/// </summary>
public interface IScoreModifier : IComparable
{
    /// <summary>
    /// The precedence defines the "order" in which multiple modifiers as sorted and applied.
    /// </summary>
    int Precedence
    {
        // Modifiers are sorted by this value and applied in that order, and the order can change
        // the result, for example adding before multiplying.
        get;
    }
    
    /// <summary>
    /// Applies the modification for this modifer and returns the modified score.
    /// </summary>
    /// <param name="score">The score to be modified.</param>
    /// <returns>The modified score.</returns>
    long Apply(long score);
}
