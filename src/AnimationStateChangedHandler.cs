/// <summary>
/// Represents a method to handle the change of state of a given animation.
/// </summary>
/// <param name="stateSnapshot">Snapshot of the new state.</param>
public delegate void AnimationStateChangedHandler(AnimationState stateSnapshot);
