/*
 * Steps a horizontal texture strip through frameCount frames per cycle, shifting the main and glow
 * textures together, and optionally freezes while the pause controller reports paused.
 */
using UnityEngine;

public sealed class DiagramAnimatedScript : MonoBehaviour {
	
	public int frameCount = 3;
	public bool reversed;
	public bool respectPause;
	public float speed = 1f;

	private PauseControllerScript pauseController;
	
	private void Awake() {
		if (respectPause == true) {
			pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
		}
	}

	private void Update() {
		if (respectPause == true && pauseController.IsPaused) {
			return;
		}

		// Example: speed 1, 3 frames, time 2.5 gives phase 0.5, floor(1.5) = 1, so the offset is
		// 1/3.
		float frame = Mathf.Floor((Time.time * speed % 1) * frameCount) * (1f / frameCount);
		if (reversed == true) {
			frame = 1f - (1f / frameCount) - frame;
		}
		renderer.material.SetTextureOffset("_MainTex", new Vector2(frame, 0));
		renderer.material.SetTextureOffset("_GlowTex", new Vector2(frame, 0));
	}
}
