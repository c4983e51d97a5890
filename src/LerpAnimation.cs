/*
 * Animates one float from start to end over duration seconds by linear interpolation, gated by
 * BaseAnimation's state machine and advanced by Update calls.
 */
using UnityEngine;

public sealed class LerpAnimation : BaseAnimation, IAnimation
{
	private LerpAnimation(float start, float end, float duration)
	{
		this.start = start;
		this.end = end;
		this.duration = duration;
	}

	private float start;
	private float end;
	private float duration;
	private float time;
	private float current;

	public override float Current
	{
		get{ return current; }
	}

	public override float Duration
	{
		get{ return duration; }
	}

	public override void Update(float dt)
	{
		if(State == AnimationState.Playing)
		{
			time += dt;

			// Clamping makes time equal duration exactly on the last step, which the finish test
			// relies on. For example, with duration 2, time 1.9 plus dt 0.2 becomes 2, Current
			// becomes end and the state goes to Finished.
			if(time > duration)
			{
				time = duration;
			}

			current = Mathf.Lerp (start, end, time / duration);

			if(time == duration)
			{
				State = AnimationState.Finished;
			}
		}
	}

	public override IAnimation Play ()
	{
		base.Play();

		time = 0.0f;
		current = start;
		return this;
	}

	public override IAnimation Finish ()
	{
		base.Finish();

		time = duration;
		current = end;
		return this;
	}

	public override IAnimation Reset ()
	{
		base.Reset ();

		time = 0.0f;
		current = start;
		return this;
	}

	public static LerpAnimation Create(float start, float end, float duration)
	{
		return new LerpAnimation(start, end, duration);
	}
}
