/*
 * Base for score modifiers that sort by Precedence in ascending order, so the tracker applies
 * lower precedence first.
 */
using System;

public abstract class ScoreModifierBase : IScoreModifier, IComparable {

	private int precedence;

	public int Precedence { 
		get { return precedence; }
	}
	
	public ScoreModifierBase( int precedence ) {
		this.precedence = precedence;
	}
	
	public abstract long Apply( long score );
	
	public int CompareTo( object obj ) {
		
		IScoreModifier other = obj as IScoreModifier;
		
		// Objects that are not score modifiers compare as equal.
		if( other == null ) {
			return 0;
		}
		
		if( ( this.precedence > other.Precedence ) ) {
			return 1;
		}
		
		if( ( this.precedence < other.Precedence ) ) {
			return -1;
		}
		
		return 0;
		
	}

}
