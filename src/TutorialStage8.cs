/*
 * Runs tutorial step 7. It locks controls, then after 2 seconds of unpaused time asks the camera's
 * transition to move down to the level pack scene.
 */
using UnityEngine;

public sealed class TutorialStage8 : MonoBehaviour {
	
	private bool started;
	private float time;

	private TutorialScript tutorial;
	
	private void Start() {
		tutorial = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		started = false;
		tutorial.OnTutorialStepStart += StepStart;
		tutorial.OnTutorialStepEnd += StepEnd;
		time = 0f;
	}

	private void StepStart(int step) {
		if (step == 7) {
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			started = true;
		}
	}
	
	private void StepEnd(int step) {
		if (step == 7) {
			tutorial.OnTutorialStepStart -= StepStart;
			tutorial.OnTutorialStepEnd -= StepEnd;
			Destroy(this);
		}
	}

	private void Update() {
		if (Services.PauseControllerScript.IsPaused == true || started == false) {
			return;
		}
		
		if (started == true) {
			time += Time.deltaTime;
			if (time > 2f) {
				TransitionScript trans = GameObject.Find("Camera").GetComponent<TransitionScript>();
				trans.Transit("LevelPackScene", Transition.Down);
				// Resetting time means the transition is requested again every 2 seconds until the
				// scene changes.
				time = 0f;
			}
		}
	}
}
