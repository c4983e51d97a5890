/// <summary>
/// Runs time-driven animations through a small state machine: State moves among Ready, Playing,
/// Paused and Finished, and each real change raises StateChanged. Subclasses supply Current,
/// Duration and Update. They override Play, Finish and Reset to set their own timers after calling
/// the base version. DelayAnimation advances a timer while Playing and finishes once it reaches its
/// duration, keeping a fixed Current. The control methods return the animation itself, so calls can
/// be chained.
/// </summary>
public abstract class BaseAnimation : IAnimation
{
	// Variables
	private AnimationState state;

	// Getters / Setters
	public abstract float Current
	{
		get;
	}

	public abstract float Duration
	{
		get;
	}

	public AnimationState State
	{
		get
		{
			return state;
		}
		protected set
		{
			// The event is raised only on a real change, so repeated Finish or Reset calls fire no
			// duplicate events.
			if (state != value)
			{
				state = value;
				StateChanged(state);
			}
		}
	}

	// Event handling
	public event AnimationStateChangedHandler StateChanged;

	// Constructors
	public BaseAnimation()
	{
		state = AnimationState.Ready;
		// The empty handler keeps the event non-null, so the State setter can raise it without a
		// null check.
		StateChanged += stateSnapshot => { };
	}

	// Methods
	public abstract void Update(float dt);

	public virtual IAnimation Play()
	{
		if (state == AnimationState.Ready)
		{
			State = AnimationState.Playing;
		}
		return this;
	}

	public virtual IAnimation Pause()
	{
		if (state == AnimationState.Playing)
		{
			State = AnimationState.Paused;
		}
		return this;
	}

	public virtual IAnimation Resume()
	{
		if (state == AnimationState.Paused)
		{
			State = AnimationState.Playing;
		}
		return this;
	}

	public virtual IAnimation Finish()
	{		
		State = AnimationState.Finished;
		return this;
	}

	public virtual IAnimation Reset()
	{
		State = AnimationState.Ready;
		return this;
	}

	public IAnimation Chain(IAnimation nextAnimation)
	{
		return SequencedAnimation.Create(this, nextAnimation);
	}

	public IAnimation Sync(IAnimation parallelAnimation)
	{
		return SyncAnimation.Create(this, parallelAnimation);
	}

	public IAnimation Then(System.Action action)
	{
		return ThenAnimation.Create(this, action);
	}
}

public sealed class DelayAnimation : BaseAnimation, IAnimation
{
	// Methods
	private DelayAnimation(float current, float duration)
	{
		this.current = current;
		this.duration = duration;
	}

	// Variables
	private float current;
	private float duration;
	private float time;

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
			// Example: with duration 1, three updates of 0.4 give time 1.2, which is clamped to 1
			// and finishes the delay.
			if (time >= duration)
			{
				time = duration;
				State = AnimationState.Finished;
			}
		}
	}

	public override IAnimation Play()
	{
		// base.Play only moves Ready to Playing, but the timer is zeroed in any state, so calling
		// Play while Playing restarts the wait without an event.
		base.Play();
		time = 0.0f;
		return this;
	}

	public override IAnimation Finish()
	{
		base.Finish();
		time = duration;
		return this;
	}

	public override IAnimation Reset()
	{
		base.Reset();
		time = 0.0f;
		return this;
	}

	public static DelayAnimation Create(float current, float duration)
	{
		return new DelayAnimation(current, duration);
	}
}
