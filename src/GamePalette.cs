/*
 * Holds a five-colour scheme with value equality and interpolation between two schemes. Equality
 * compares every colour exactly, and the hash is built from the same five colours, so equal
 * palettes hash alike.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class GamePalette
{
    public Color backgroundColor;
    public Color beamColorA;
    public Color beamColorB;
    public Color visualizerColorMin;
    public Color visualizerColorMax;
    
    public GamePalette()
    {
    }
    
    public GamePalette(Color backgroundColor, Color beamColorA, Color beamColorB, Color visualizerColorMin, Color visualizerColorMax)
    {
        this.backgroundColor = backgroundColor;
        this.beamColorA = beamColorA;
        this.beamColorB = beamColorB;
        this.visualizerColorMin = visualizerColorMin;
        this.visualizerColorMax = visualizerColorMax;
    }
    
    public override bool Equals(object obj)
    {
        GamePalette target = obj as GamePalette;
        if (target == null)
        {
            return false;
        }
        
        // Delegates to the == operator, so two separate palette objects with identical colours
        // count as equal.
        return this == target;
    }
    
    public override int GetHashCode()
    {
        // Because + binds tighter than ^, this evaluates as (699 + h1) ^ (17 + h2) ^ (11 + h3) ^
        // (31 + h4) ^ (41 + h5) ^ 3.
        return 699 + backgroundColor.GetHashCode() ^ 17 + beamColorA.GetHashCode() ^ 11 + beamColorB.GetHashCode() ^ 31 + visualizerColorMin.GetHashCode() ^ 41 + visualizerColorMax.GetHashCode() ^ 3;
    }
    
    /// <summary>
    /// Allocates a new palette; Color.Lerp clamps t to the range 0 to 1, so t 0 gives a's colours
    /// and t 1 gives b's.
    /// </summary>
    public static GamePalette Lerp(GamePalette a, GamePalette b, float t)
    {
        return new GamePalette(
            Color.Lerp(a.backgroundColor, b.backgroundColor, t),
            Color.Lerp(a.beamColorA, b.beamColorA, t),
            Color.Lerp(a.beamColorB, b.beamColorB, t),
            Color.Lerp(a.visualizerColorMin, b.visualizerColorMin, t),
            Color.Lerp(a.visualizerColorMax, b.visualizerColorMax, t)
        );
    }
    
    /// <summary>
    /// Writes into result instead of allocating. result may be a or b itself, because each field is
    /// read from a and b before it is overwritten.
    /// </summary>
    public static GamePalette Lerp(GamePalette a, GamePalette b, float t, GamePalette result)
    {
        result.backgroundColor = Color.Lerp(a.backgroundColor, b.backgroundColor, t);
        result.beamColorA = Color.Lerp(a.beamColorA, b.beamColorA, t);
        result.beamColorB = Color.Lerp(a.beamColorB, b.beamColorB, t);
        result.visualizerColorMin = Color.Lerp(a.visualizerColorMin, b.visualizerColorMin, t);
        result.visualizerColorMax = Color.Lerp(a.visualizerColorMax, b.visualizerColorMax, t);
        
        return result;
    }
    
    public static bool operator ==(GamePalette a, GamePalette b)
    {
        // Two null references are equal and a single null is not; otherwise, all five colours must
        // match exactly.
        if (System.Object.ReferenceEquals(a, null))
        {
            if (System.Object.ReferenceEquals(b, null))
            {
                return true;
            }
            
            return false;
        }
        
        if (System.Object.ReferenceEquals(b, null))
        {
            return false;
        }
        
        if (a.backgroundColor != b.backgroundColor)
        {
            return false;
        }
        
        if (a.beamColorA != b.beamColorA)
        {
            return false;
        }
        
        if (a.beamColorB != b.beamColorB)
        {
            return false;
        }
        
        if (a.visualizerColorMin != b.visualizerColorMin)
        {
            return false;
        }
        
        if (a.visualizerColorMax != b.visualizerColorMax)
        {
            return false;
        }
        
        return true;
    }
    
    public static bool operator !=(GamePalette a, GamePalette b)
    {
        return !(a == b);
    }
}
