/// <summary>
/// Indicates the direction of the transition.
/// </summary>
public enum Transition
{
	/// <summary>
	/// The direction the scene moves in.
	/// </summary>
	Up,
	Down,
	Left, 
	Right
}
