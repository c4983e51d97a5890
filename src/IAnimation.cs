using UnityEngine;

/// <summary>
/// Represents something that can be animated via playing, pausing, chaining and so forth.
/// </summary>
public interface IAnimation
{
	event AnimationStateChangedHandler StateChanged;

	/// <summary>
	/// Indicates the state this thing is in. Do not set this directly, use Play and Pause instead.
	/// </summary>
	AnimationState State
	{
		get;
	}

	float Current
	{
		get;
	}

	float Duration
	{
		get;
	}
	
	/// <summary>
	/// dt is the elapsed time to move forward by, normally the frame time.
	/// </summary>
	void Update(float dt);

	/// <summary>
	/// Starts or Pauses the animation. Returns itself for easy chaining like:
	/// <code>anim.Play().AndThen(otherAnim.Play());</code>
	/// /// </summary>
	IAnimation Play();

	/// <summary>
	/// Pause the animation if its running. Returns itself for easy chaining like:
	/// <code>anim.Play().AndThen(otherAnim.Play());</code>
	/// </summary>
	IAnimation Pause();
	
	/// <summary>
	/// Resume the animation if pausied. Returns itself for easy chaining like:
	/// <code>anim.Play().AndThen(otherAnim.Play());</code>
	/// </summary>
	IAnimation Resume();

	/// <summary>
	/// Skip the animation, pausing it too. Returns itself for easy chaining like:
	/// <code>anim.Play().AndThen(otherAnim.Play());</code>
	/// </summary>
	IAnimation Finish();

	/// <summary>
	/// Resets the animation to it's initial state. Returns itself for easy chaining like:
	/// <code>anim.Play().AndThen(otherAnim.Play());</code>
	/// </summary>
	IAnimation Reset();

	/// <summary>
	/// Adds an animation that will be played after the current went finished. Returns the
	/// next animation, not itself in order to make chaining more comfortable.
	/// </summary>
	IAnimation Chain(IAnimation nextAnimation);

	/// <summary>
	/// Adds an animation to be played along with the current animation. The longer animation indicates when
	/// the sync-set is completed entirely. Both animation will be synced then as if they'd be one.
	/// After that, everything can be linked.
	/// </summary>
	IAnimation Sync(IAnimation parallelAnimation);

	/// <summary>
	/// Attaches an action to be called when the animation moves to the next frame.
	/// </summary>
	/// <param name="action">The action to attach.</param>
	IAnimation Then(System.Action action);
}
