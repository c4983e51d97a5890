/// <summary>
/// Turns a function from score to score into a modifier with a given precedence, without a
/// subclass.
/// </summary>
public sealed class ScoreModifierDelegate : ScoreModifierBase {

	public delegate long ScoreModifierFunction( long score );

	private ScoreModifierFunction function;

	public ScoreModifierDelegate( int precedence, ScoreModifierFunction function ) : base( precedence ) {
		this.function = function;
	}

	public override long Apply( long score ) {
		return function( score );
	}

}
