/*
 * Runs tutorial step 3. It spawns a right-thumb hint and a gate and locks controls, and after
 * controlsLockTime only resizing is enabled. When the player reaches size 0, the gate slides out,
 * the hint is deactivated and the tutorial advances. Ending step 3 unsubscribes and removes this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public sealed class TutorialStage3 : MonoBehaviour {
	public GameObject thumbAnimRightPrefab;

	private GameObject thumbAnimRight;
	private GameObject tutorialGate;
	
	private TutorialScript tutorial;
	
	private void Start() {
		tutorial = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		tutorial.OnTutorialStepStart += StepStart;
		tutorial.OnTutorialStepEnd += StepEnd;
	}

	IEnumerator EnableControls() {
		// After the wait only resizing comes back; movement stays off for this step.
		yield return new WaitForSeconds(GameObject.Find("Tutorial").GetComponent<TutorialScript>().controlsLockTime);
		tutorial.MoveEnabled = false;
		tutorial.ResizeEnabled = true;
	}

	private void SizeChanged(int size) {
		// Any other size leaves the step waiting.
		if (size == 0) {
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			tutorialGate.GetComponent<TutorialGate>().SlideOut();
			thumbAnimRight.GetComponent<SliderScript>().Deactivate();
			tutorial.NextStep();
		}
	}
	
	private void StepStart(int step) {
		if (step == 3) {
			thumbAnimRight = Instantiate(thumbAnimRightPrefab) as GameObject;
			tutorialGate = GameObject.Find("Tutorial").GetComponent<TutorialGateController>().AddGate(4, 1, 1f);
			tutorialGate.GetComponent<TutorialGate>().SlideIn(0.5f);
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			StartCoroutine(EnableControls());
			// The handler is attached after the gate exists, so SizeChanged always finds
			// tutorialGate set.
			Services.PlayerScript.SizeChanged += SizeChanged;
		}
	}
	
	private void StepEnd(int step) {
		if (step == 3) {
			Services.PlayerScript.SizeChanged -= SizeChanged;
			tutorial.OnTutorialStepStart -= StepStart;
			tutorial.OnTutorialStepEnd -= StepEnd;
			Destroy(this);
		}
	}
}
