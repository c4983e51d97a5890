/*
 * Flickers the renderer while moving between closed and open. TransitionIn acts only from Closed
 * and TransitionOut only from Open; calls in other states are ignored. During a transition the
 * renderer toggles at gaps lerped from alternateTimeMax down toward alternateTimeMin as time runs
 * out, so the flicker speeds up before it ends fully on or off.
 */
using UnityEngine;

public sealed class FlickerTransition : MonoBehaviour
{
	public bool openOnStart = true;
	public float transitionTime = 1.4f;
	public float alternateTimeMin = 0.05f;
	public float alternateTimeMax = 0.2f;
	public bool startOpen;
	
	private State state;
	private float timeTillTransition;
	private float timeTillAlternate;


	private void Start()
	{
		timeTillTransition = 0;
		timeTillAlternate = 0;
		// startOpen takes precedence over openOnStart.
		if (startOpen)
			state = State.Open;
		else
		{
			state = State.Closed;
			if (openOnStart)
				TransitionIn();
		}
	}

	private void Update()
	{
		if (state == State.Opening || state == State.Closing)
		{
			timeTillTransition -= Time.deltaTime;
			timeTillAlternate -= Time.deltaTime;
			while (timeTillAlternate <= 0)
			{
				// Example with defaults: 0.7 of 1.4 seconds left gives t 0.5 and a gap of 0.125.
				timeTillAlternate += Mathf.Lerp(alternateTimeMin, alternateTimeMax, timeTillTransition / transitionTime);
				this.renderer.enabled = !this.renderer.enabled;
			}

			if (timeTillTransition <= 0)
			{
				if (state == State.Opening)
				{
					state = State.Open;
					this.renderer.enabled = true;
				}
				else if (state == State.Closing)
				{
					state = State.Closed;
					this.renderer.enabled = false;
				}
			}
		}
	}

	public void TransitionIn()
	{
		if (state == State.Closed)
		{
			state = State.Opening;
			timeTillTransition = transitionTime;
			timeTillAlternate = alternateTimeMax;
		}
	}

	public void TransitionOut()
	{
		if (state == State.Open)
		{
			state = State.Closing;
			timeTillTransition = transitionTime;
			timeTillAlternate = alternateTimeMax;
		}
	}
	
	private enum State
	{
		Closed, Opening, Open, Closing
	}
}
