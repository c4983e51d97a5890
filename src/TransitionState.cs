using UnityEngine;

/// <summary>
/// Defines states one can observe whiel the transion is taking its course.
/// </summary>
public enum TransitionState
{
	/// <summary>
	/// Order of the stages as a transition plays out.
	/// </summary>
	Ready,
	Out,
	In,
	Away
}
