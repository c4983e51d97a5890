/*
 * Pairs a palette with a priority and orders such pairs by ascending priority.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class GamePaletteApplication : IComparable<GamePaletteApplication>
{
    public GamePalette gamePalette;
    public int priority;
    
    public GamePaletteApplication()
    {
    }
    
    public GamePaletteApplication(GamePalette gamePalette, int priority) : this()
    {
        this.gamePalette = gamePalette;
        this.priority = priority;
    }

    public int CompareTo(GamePaletteApplication other)
    {
        // Equal priorities compare as 0; a null other throws when its priority is read.
        if (priority > other.priority)
        {
            return 1;
        }
        
        if (priority < other.priority)
        {
            return -1;
        }

        return 0;
    }
}
