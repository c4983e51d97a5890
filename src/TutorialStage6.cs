/*
 * Runs the tutorial step numbered -1. It shows a multiplier warning arrow, locks controls, sends a
 * gate at constant speed and waits for the tutorial's failed-gate event. One second of unpaused
 * time after that failure, it advances the tutorial. Ending step -1 removes this component.
 */
using UnityEngine;

public class TutorialStage6 : MonoBehaviour {
	public GameObject multiplierWarningArrowPrefab;

	private bool started;
	private float time;
	private bool failedgate;

    private TutorialScript tutorial;
	
	private void Start() {
		tutorial = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		started = false;
		tutorial.OnTutorialStepStart += StepStart;
		tutorial.OnTutorialStepEnd += StepEnd;
		time = 0f;
	}
	
	private void StepStart(int step) {
		if (step == -1) {
			TutorialScript tutorialScript = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
			Instantiate(multiplierWarningArrowPrefab);
			tutorialScript.MoveEnabled = false;
			tutorialScript.ResizeEnabled = false;
			started = true;
			GameObject gate = GameObject.Find("Tutorial").GetComponent<TutorialGateController>().AddGate(4, -1, 1f);
			gate.GetComponent<TutorialGate>().MoveConstantSpeed(0.8f);
			tutorialScript.OnFailedGate += FailedGate;
		}
	}
	
	private void StepEnd(int step) {
		if (step == -1) {
			Destroy(this);
		}
	}
	
	private void FailedGate() {
		TutorialScript tutorialScript = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		// The handler unsubscribes on the first failure, so later failures don't call it again.
		tutorialScript.OnFailedGate -= FailedGate;
		failedgate = true;
	}

	private void Update() {
		if (Services.PauseControllerScript.IsPaused == true || started == false) {
			return;
		}
		
		if (started == true && failedgate == true) {
			time += Time.deltaTime;
			// time keeps growing past one second, so NextStep is called on every unpaused frame
			// until step -1 ends.
			if (time > 1) {
				TutorialScript tutorialScript = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
				tutorialScript.NextStep();
			}
		}
	}
}
