/*
 * Waits for the tutorial gate controller's cleared event, plays an optional sound, then returns to
 * the level pack scene either at once or after delay seconds counted in Update.
 */
using UnityEngine;

public sealed class LeaveOnTutorialClearedScript : MonoBehaviour {
	
	public float delay;
	public AudioClip leaveSound;
	
	private bool isTransitioning;
	private float time;

	private void Awake() {
		GameObject.Find("Tutorial").GetComponent<TutorialGateController>().LevelCleared += delegate() {
			if (leaveSound != null) {
				AudioSource.PlayClipAtPoint(leaveSound, Vector3.zero);
			}
			if (delay > 0) {
				isTransitioning = true;
			} else {
				leave();
			}
		};
	}

	private void Start() {
		isTransitioning = false;
		time = 0;
	}

	private void Update() {
		if (isTransitioning == true) {
			time += Time.deltaTime;
			if (time >= delay) {
				isTransitioning = false;
				leave();
			}
		}
	}
	
	private void leave() {
		// Leaving only happens from the tutorial scene, so elsewhere the sound plays but the scene
		// stays.
		if (Application.loadedLevelName == "TutorialScene") {
			Application.LoadLevel("LevelPackScene");
		}
	}
}
