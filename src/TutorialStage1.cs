/*
 * Runs tutorial step 1. When the step starts, it spawns thumb targets and a hold-device image and
 * mutes the blocked sound. Update waits until both targets are held, or Space is down, plays a
 * sound, then advances once no touches remain. Ending the step destroys what it spawned,
 * unsubscribes and removes this component.
 */
using UnityEngine;

public class TutorialStage1 : MonoBehaviour {
	
	public GameObject thumbTargetsPrefab;
	public GameObject holdDevicePrefab;
	public AudioClip holdCompleteSound;

	private GameObject holdDeviceImage;
	private GameObject thumbTargets;
	private ThumbTarget thumbTargetLeft;
	private ThumbTarget thumbTargetRight;
	private bool tapped;
	private bool started;
	
	private TutorialScript tutorial;
	
	private void Start() {
		tutorial = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		started = false;
		tutorial.OnTutorialStepStart += StepStart;
		tutorial.OnTutorialStepEnd += StepEnd;
		tapped = false;
	}
	
	private void StepStart(int step) {
		if (step == 1) {
			thumbTargets = Instantiate(thumbTargetsPrefab) as GameObject;
			thumbTargetLeft = thumbTargets.FindInChildren("ThumbTargetLeft").GetComponent<ThumbTarget>();
			thumbTargetRight = thumbTargets.FindInChildren("ThumbTargetRight").GetComponent<ThumbTarget>();
			holdDeviceImage = Instantiate(holdDevicePrefab) as GameObject;
			started = true;
			// Muted only for this step; StepEnd turns it back on.
			tutorial.BlockedSoundEnabled = false;
		}
	}
	
	private void StepEnd(int step) {
		if (step == 1) {
			Destroy(thumbTargets);
			Destroy(holdDeviceImage);
			tutorial.OnTutorialStepStart -= StepStart;
			tutorial.OnTutorialStepEnd -= StepEnd;
			Destroy(this);
			tutorial.BlockedSoundEnabled = true;
		}
	}
	
	void Update() {
		if (Services.PauseControllerScript.IsPaused == true || started == false) {
			return;
		}

		if (tapped == true) {
			// Wait until they let go.
			if (Input.touchCount == 0) {
					// This repeats every frame with no touches until step 1 ends. Using Space
					// involves no touch, so that path advances on the next frame.
					tutorial.NextStep();
			}
		} else {
			// Check for both fingers down.
			if ((thumbTargetLeft.IsHeld && thumbTargetRight.IsHeld) || Input.GetKey(KeyCode.Space)) {
				tapped = true;

				audio.PlayOneShot(holdCompleteSound);
			}
		}
	}
}
