using UnityEngine;

/// <summary>
/// Keeps track of the general state something is in.
/// </summary>
public enum AnimationState
{
	/// <summary>
	/// States follow one another from Ready to Finished.
	/// </summary>
	Ready,
	Playing,
	Paused,
	Finished
}
