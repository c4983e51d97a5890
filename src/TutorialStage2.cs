/*
 * Runs tutorial step 2. It spawns a left-thumb hint, opens the warp and locks controls. After
 * controlsLockTime of unpaused time, Update adds a gate and allows moving. When the player's
 * position equals the gate's center, the gate slides out, the hint is deactivated and the tutorial
 * advances. Ending step 2 unsubscribes and removes this component.
 */
using UnityEngine;

public sealed class TutorialStage2 : MonoBehaviour {
	public GameObject thumbAnimLeftPrefab;

	private bool started;
	private GameObject tutorialGate;
	private GameObject thumbAnimLeft;
	private float time;
	private bool moveEnabled;

	private TutorialScript tutorial;
	
	private void Start() {
		tutorial = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		started = false;
		tutorial.OnTutorialStepStart += StepStart;
		tutorial.OnTutorialStepEnd += StepEnd;
		time = 0f;
		moveEnabled = false;
		started = false;
	}

	private void PosChanged(int pos) {		
		// tutorialGate stays null until Update adds the gate, so position changes before the lock
		// time has passed are ignored.
		if (tutorialGate != null && pos == tutorialGate.GetComponent<TutorialGate>().center) {
			tutorial.MoveEnabled = false;
			tutorialGate.GetComponent<TutorialGate>().SlideOut();
			thumbAnimLeft.GetComponent<SliderScript>().Deactivate();
			tutorial.NextStep();
		}
	}
	
	private void StepStart(int step) {
		if (step == 2) {
			thumbAnimLeft = Instantiate(thumbAnimLeftPrefab) as GameObject;
			Services.PlayerScript.PositionChanged += PosChanged;
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			GameObject.Find("PlayerObjects").GetComponent<WarpScript>().Open();
			started = true;
		}
	}
	
	private void StepEnd(int step) {
		if (step == 2) {
			Services.PlayerScript.PositionChanged -= PosChanged;
			tutorial.OnTutorialStepStart -= StepStart;
			tutorial.OnTutorialStepEnd -= StepEnd;
			Destroy(this);
		}
	}

	private void Update() {
		if (Services.PauseControllerScript.IsPaused == true) {
			return;
		}
		
		if (started == true && moveEnabled == false) {
			time += Time.deltaTime;
			if (time > GameObject.Find("Tutorial").GetComponent<TutorialScript>().controlsLockTime) {
				// The local moveEnabled flag makes this a one-shot, so the gate is added once
				// rather than every frame.
				tutorialGate = GameObject.Find("Tutorial").GetComponent<TutorialGateController>().AddGate(4, 3, 1f);
				tutorialGate.GetComponent<TutorialGate>().SlideIn(0.5f);
				tutorial.MoveEnabled = true;
				moveEnabled = true;
			}
		}
	}
}
