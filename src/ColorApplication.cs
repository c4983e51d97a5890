/*
 * A colour request with a priority; comparison uses only the priority, so sorting a list puts the
 * highest priority last.
 */
using UnityEngine;

public sealed class ColorApplication : System.IComparable<ColorApplication> {
	
	public Color color;
	public int priority;
	
	public ColorApplication( Color color, int priority ) {
		this.color = color;
		this.priority = priority;
	}

	/// <summary>
	/// Leaves the colour at its default and the priority at 0.
	/// </summary>
	public ColorApplication() {
	}

	public int CompareTo( ColorApplication other ) {
		
		if( ( this.priority > other.priority ) ) {
			return 1;
		}
		
		if( ( this.priority < other.priority ) ) {
			return -1;
		}
		
		return 0;
		
	}
}
