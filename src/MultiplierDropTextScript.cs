/*
 * Pops up a multiplier change text that warps in from a stretched scale, waits, shrinks to zero
 * and destroys itself, pausing with the game. On start it sets the label and may emit a particle
 * burst sized by the multiplier.
 */
using UnityEngine;

public sealed class MultiplierDropTextScript : MonoBehaviour {
	public int multiplier = 2;
	
	public float warpInTime = 0.1f;
	public float waitTime = 0.5f;
	public float warpOutTime = 0.1f;
	
	public Vector3 warpScalar = new Vector3(8, 0, 1);
	
	public int particleMinMultiplier = 0;
	public int particleMaxMultiplier = 100;
	public int particleCountMin = 4;
	public int particleCountMax = 40;
	
	private PauseControllerScript pauseControllerScript;
	
	private State state;
	private float time;
	private Vector3 targetScale;
	private Vector3 warpScale;
	
	private void Awake () {
		pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
	}
	
	private void Start () {
		PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		
		targetScale = transform.localScale;
		warpScale = Vector3.Scale(warpScalar, targetScale);
		state = State.WarpingIn;
		time = 0;
		transform.localScale = warpScale;
		// Without a saved MultiplierEffects pref the level defaults to 2, and only level 2 emits
		// particles.
		int multiplierEffectsLevel = 2;
		if (playerPrefsManager.HasKey("MultiplierEffects")) {
			multiplierEffectsLevel = playerPrefsManager.GetInt("MultiplierEffects");
		}
		
		// Negative values show as the plain number, such as "-3". Other values get an "x", such as
		// "x3".
		if (multiplier < 0) {
			gameObject.GetComponent<TextMesh>().text = multiplier.ToString();
		} else {
			gameObject.GetComponent<TextMesh>().text = "x" + multiplier.ToString();
			if (multiplier > particleMinMultiplier && multiplierEffectsLevel == 2) {
				float multiplierSpan = particleMaxMultiplier - particleMinMultiplier;
				// The particle count scales linearly across the multiplier span. With the
				// defaults, multiplier 2 gives t = 0.02 and 4 + 36 × 0.02 = 4.72, which rounds to
				// 5. multiplierSpan is a float, so the division is not an integer one.
				var burstParticleCount = Mathf.RoundToInt(Mathf.Lerp(particleCountMin, particleCountMax, (multiplier - particleMinMultiplier) / multiplierSpan));
				var particleSystem = GameObject.Find("ParticleSystem").particleSystem;
				particleSystem.transform.position = transform.position;
				particleSystem.Emit(burstParticleCount);
			}
		}
	}
	
	private void Update () {
		if (pauseControllerScript.IsPaused) {
			return;
		}
		
		switch (state) {
			case State.WarpingIn:
				time += Time.deltaTime;
				// Clamping time lets the last lerp reach targetScale and lets the equality check
				// below switch states.
				if (time > warpInTime) {
					time = warpInTime;
				}
				transform.localScale = Vector3.Lerp(warpScale, targetScale, time / warpInTime);
				if (time == warpInTime) {
					state = State.Waiting;
					transform.localScale = targetScale;
					time = 0;
				}
				break;
			
			case State.Waiting:
				time += Time.deltaTime;
				if (time >= waitTime) {
					state = State.WarpingOut;
					time = 0;
				}
				break;
			
			case State.WarpingOut:
				time += Time.deltaTime;
				if (time > warpOutTime) {
					time = warpOutTime;
				}
				// The text shrinks to zero over warpOutTime and is destroyed once time reaches it.
				transform.localScale = Vector3.Lerp(targetScale, Vector3.zero, time / warpOutTime);
				if (time == warpOutTime) {
					Object.Destroy(gameObject);
				}
				break;
		}
	}
	
	private enum State {
		WarpingIn,
		Waiting,
		WarpingOut
	}
}
