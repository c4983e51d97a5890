/*
 * Runs tutorial step 5. A right-thumb hint and a gate appear and controls lock, and after
 * controlsLockTime only resizing is enabled. When the player reaches size 2, the gate slides out,
 * the hint is deactivated and the tutorial advances. Ending step 5 unsubscribes and removes this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TutorialStage5 : MonoBehaviour {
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
		yield return new WaitForSeconds(GameObject.Find("Tutorial").GetComponent<TutorialScript>().controlsLockTime);
		// Movement stays off after the wait; only resizing returns.
		tutorial.MoveEnabled = false;
		tutorial.ResizeEnabled = true;
	}

	private void SizeChanged(int size) {
		// Any size other than 2 leaves the step waiting.
		if (size == 2) {
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			tutorialGate.GetComponent<TutorialGate>().SlideOut();
			thumbAnimRight.GetComponent<SliderScript>().Deactivate();
			tutorial.NextStep();
		}
	}
	
	private void StepStart(int step) {
		if (step == 5) {
			thumbAnimRight = Instantiate(thumbAnimRightPrefab) as GameObject;
			tutorialGate = GameObject.Find("Tutorial").GetComponent<TutorialGateController>().AddGate(4, 5, 1f);
			tutorialGate.GetComponent<TutorialGate>().SlideIn(0.5f);
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			StartCoroutine(EnableControls());
			Services.PlayerScript.SizeChanged += SizeChanged;
		}
	}
	
	private void StepEnd(int step) {
		if (step == 5) {
			Services.PlayerScript.SizeChanged -= SizeChanged;
			tutorial.OnTutorialStepStart -= StepStart;
			tutorial.OnTutorialStepEnd -= StepEnd;
			Destroy(this);
		}
	}

	/// <summary>
	/// Nothing runs per frame here; the coroutine and the size event drive the step.
	/// </summary>
	private void Update() {
	}
}
