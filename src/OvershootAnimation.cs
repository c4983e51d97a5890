/*
 * Animates a float from start to end along a curve that swings past end before settling,
 * optionally run backward. BaseAnimation's state machine gates Update, which advances and clamps a
 * timer and finishes when it reaches duration.
 */
using UnityEngine;

public class OvershootAnimation : BaseAnimation, IAnimation
{
	// Constructors
	private OvershootAnimation(float start, float end, float duration, float tension, bool invert)
	{
		this.start = start;
		this.end = end;
		this.duration = duration;
		this.tension = tension;
		this.invert = invert;
	}

	// Variables
	private float start;
	private float end;
	private float duration;
	private float tension;
	private bool invert;
	private float time;
	private float current;

	// Getters / Setters
	public override float Current
	{
		get { return current; }
	}

	public override float Duration
	{
		get { return duration; }
	}

	// Methods
	public override void Update(float dt)
	{
		if (State == AnimationState.Playing)
		{
			time += dt;
			if (time > duration) {
				time = duration;
			}
			// time / duration gives the 0 to 1 position. With tension 1.2 and no invert, 0.8 gives
			// start + (end - start) * 1.0304.
			current = Interpolate(start, end, time / duration, tension, invert);
			if (time == duration) {
				State = AnimationState.Finished;
			}
		}
	}

	public override IAnimation Play()
	{
		base.Play();
		time = 0.0f;
		current = start;
		return this;
	}

	public override IAnimation Finish()
	{
		base.Finish();
		time = duration;
		// Finish jumps straight to the curve's last value, which is start when inverted.
		current = invert ? start : end;
		return this;
	}

	public override IAnimation Reset()
	{
		base.Reset();
		time = 0.0f;
		current = start;
		return this;
	}


	// Private methods
	private static float Interpolate(float start, float end, float t, float tension, bool invert)
	{
		// Invert runs the curve backward. At t=0 it then gives start + (end-start)*1, that is end, and it ends
		// at start rather than end.
		t = invert ? 1.0f - t : t;
		float t1 = t - 1.0f;
		// With tension 0 this is t1 cubed plus 1, which stays within 0 to 1, so there is no
		// overshoot; larger tension swings further past end.
		float result = t1 * t1 * ((tension + 1.0f) * t1 + tension) + 1.0f;
		return start + (end - start) * result;
	}

	// Constructors
	public static OvershootAnimation Create(float start, float end, float duration, float tension, bool invert)
	{
		return new OvershootAnimation(start, end, duration, tension, invert);
	}

	/// <summary>
	/// This overload runs the curve forward.
	/// </summary>
	public static OvershootAnimation Create(float start, float end, float duration, float tension)
	{
		return Create(start, end, duration, tension, false);
	}
}
