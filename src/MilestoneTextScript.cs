/*
 * Animates one milestone text through three states. It warps in from a stretched scale, then
 * drifts upward while fading. When the multiplier drops back to 1, it turns red, shakes and
 * destroys itself after destroyTime. Time stands still while the game is paused, and
 * MilestoneTextQueueScript raises TargetPosition to stack texts.
 */
using UnityEngine;

public sealed class MilestoneTextScript : MonoBehaviour {
	private PauseControllerScript pauseControllerScript;
	private MultiplierTrackerScript multiplierTrackerScript;
	private TextColorScript textColorScript;
	private GlowColorScript glowColorScript;
	
	public float warpTime = 0.1f;
	public float driftTime = 4;
	public float destroyTime = 0.3f;
	
	public Vector3 warpScalar = new Vector3(4, 0, 1);
	
	public float driftSpeed = 1;
	
	public Color destroyingTextColor = Color.red;
	public Color destroyingGlowColor = Color.red;
	
	private State state;
	private float time;
	
	private Vector3 warpScale;
	private Vector3 targetScale;
	
	private Color startColor;
	private Color startGlow;
	private Color targetColor;
	private Color targetGlow;
	
	/// <summary>
	/// The spot the text is heading for: the queue adds to it and drifting moves it up, while the
	/// real position chases it.
	/// </summary>
	private Vector3 targetPosition;
	
	public Vector3 TargetPosition {
		get { return targetPosition; }
		set { targetPosition = value; }
	}
	
	private void Awake () {
		pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
		multiplierTrackerScript = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
		textColorScript = gameObject.GetComponent<TextColorScript>();
		glowColorScript = gameObject.GetComponent<GlowColorScript>();
		
		multiplierTrackerScript.MultiplierChanged += onMultiplierChanged;
	}
	
	private void Start () {
		state = State.Warping;
		time = 0;
		
		targetScale = transform.localScale;
		// With the default warpScalar, x starts at four times the target width and y starts at
		// zero.
		warpScale = Vector3.Scale(targetScale, warpScalar);
		transform.localScale = warpScale;
		
		startColor = textColorScript.TextColor;
		startGlow = glowColorScript.GlowColor;
		// The text fades to transparent white and the glow fades to black.
		targetColor = new Color(1, 1, 1, 0);
		targetGlow = Color.black;
		
		targetPosition = transform.localPosition;
	}
	
	private void Update () {
		if (pauseControllerScript.IsPaused) {
			return;
		}
		
		time += Time.deltaTime;
		switch (state) {
			case State.Warping:
				// Clamping time to warpTime makes the last lerp land exactly on targetScale and
				// lets the equality check below switch states.
				if (time > warpTime) {
					time = warpTime;
				}
				transform.localScale = Vector3.Lerp(warpScale, targetScale, time / warpTime);
				if (time == warpTime) {
					state = State.Drifting;
					time = 0;
				}
				break;
			
			case State.Drifting:
				targetPosition += Vector3.up * driftSpeed * Time.deltaTime;
				var delta = targetPosition - transform.localPosition;
				// The position chases the target at 16 units per second and snaps onto it when
				// within one frame's step, so it never overshoots.
				var step = 16 * Time.deltaTime;
				if (delta.sqrMagnitude < step * step) {
					transform.localPosition = targetPosition;
				}
				else {
					transform.localPosition += delta.normalized * step;
				}
				// t passes 1 after driftTime, but Color.Lerp clamps it, so the colors then stay at
				// their targets.
				float t = time / driftTime;
				textColorScript.TextColor = Color.Lerp(startColor, targetColor, t);
				glowColorScript.GlowColor = Color.Lerp(startGlow, targetGlow, t);
				break;
			
			case State.Destroying:
				if (time >= destroyTime) {
					Object.Destroy(gameObject);
				}
				break;
		}
	}
	
	private void OnDestroy () {
		// Unsubscribing stops the tracker from calling into a destroyed text.
		multiplierTrackerScript.MultiplierChanged -= onMultiplierChanged;
	}
	
	/// <summary>
	/// Only a reset to 1 starts destruction, and time restarts so destroyTime is counted from that
	/// point.
	/// </summary>
	private void onMultiplierChanged (int multiplier) {
		if (multiplier == 1) {
			state = State.Destroying;
			time = 0;
			
			textColorScript.TextColor = destroyingTextColor;
			glowColorScript.GlowColor = destroyingGlowColor;
			gameObject.GetComponent<TextShakeScript>().enabled = true;
		}
	}
	
	private enum State {
		Warping,
		Drifting,
		Destroying
	}
}
