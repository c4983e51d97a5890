/*
 * Runs tutorial step 6 as a practice round. A beat loops, gates spawn every gateInterval seconds
 * with a randomly walking center and size, and a label counts a streak of multipliers other than
 * 1. After controlsLockTime, moving and resizing are enabled. A streak of five advances the
 * tutorial and clears all gates. Ending the step locks controls, hides the label, stops audio and
 * removes this component.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TutorialStage7 : MonoBehaviour {
	public GameObject blinkingArrowPrefab;
	public GameObject gatesProgress;
	public AudioClip beats;
	public float gateInterval = 2f;
	public float gateOffset = 1.1f;
	
	private bool isStarted;
	private float time;
	private int center;
	private int size;
	private int multiplierCount;
	

	private TutorialScript tutorial;
	private PauseControllerScript pauseController;
	
	private void Start() {
		tutorial = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
		pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
		isStarted = false;
		tutorial.OnTutorialStepStart += StepStart;
		tutorial.OnTutorialStepEnd += StepEnd;
		// Starting at -gateOffset delays the first gate to gateInterval + gateOffset, which is 3.1
		// seconds with the defaults.
		time = -gateOffset;
		center = 4;
		size = 3;
		multiplierCount = 0;
		pauseController.IsPausedChanged += HandleIsPausedChanged;
	}

	void HandleIsPausedChanged (bool isPausedSnapshot)
	{
		// Audio is only touched once the step has started, so a pause toggle before that does not
		// start the beat.
		if (isStarted) {
			if (isPausedSnapshot) {
				audio.Pause();
			} else {
				audio.Play();
			}
		}
	}
	
	IEnumerator EnableControls() {
		yield return new WaitForSeconds(GameObject.Find("Tutorial").GetComponent<TutorialScript>().controlsLockTime);
		if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
		{
			// Both the tutorial flags and any SwipeInput on the player are unlocked together,
			// matching the lock applied in StepStart.
			Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = true;
			Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = true;
		}
		tutorial.MoveEnabled = true;
		tutorial.ResizeEnabled = true;
		// The listener is attached only after the lock time, so multiplier changes during the
		// lockout don't count.
		GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().MultiplierChanged += MultiplierChanged;
	}
	
	private void StepStart(int step) {
		if (step == 6) {
			gatesProgress.GetComponent<SliderScript>().Activate();
			gatesProgress.GetComponent<TextMesh>().text = "0/5";
			if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
			{
				Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = false;
				Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = false;
			}
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			audio.clip = beats;
			audio.loop = true;
			audio.Play();
			StartCoroutine(EnableControls());
			isStarted = true;
		}
	}
	
	private void StepEnd(int step) {
		if (step == 6) {
			GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().MultiplierChanged -= MultiplierChanged;
			tutorial.MoveEnabled = false;
			tutorial.ResizeEnabled = false;
			gatesProgress.GetComponent<SliderScript>().Deactivate();
			audio.Stop();
			tutorial.OnTutorialStepStart -= StepStart;
			tutorial.OnTutorialStepEnd -= StepEnd;
			Destroy(this);
		}
	}
	
	private void MultiplierChanged(int multiplier) {
		// A multiplier of 1 resets the streak. For example, 2, 2, 1 leaves 0, and five non-1
		// values in a row reach 5.
		if (multiplier != 1) {
			multiplierCount++;
		} else if (multiplier == 1) {
			multiplierCount = 0;
		}

		if (multiplierCount >= 5) {
			TutorialScript tutorialScript = GameObject.Find("Tutorial").GetComponent<TutorialScript>();
			tutorialScript.NextStep();
			GameObject.Find("Tutorial").GetComponent<TutorialGateController>().RemoveAllGates();
		} else {
			gatesProgress.GetComponent<TextMesh>().text = multiplierCount + "/5";
		}
	}
	
	private void Update() {
		if (pauseController.IsPaused == true || isStarted == false) {
			return;
		}

		if (isStarted) {
			time += Time.deltaTime;
			
			// A loop rather than an if, so a long frame spawns several gates. For example, time
			// 4.5 with interval 2 spawns two gates and leaves 0.5.
			while (time > gateInterval) {
				SpawnRandomGate();
				time -= gateInterval;
			}
		}
	}
	
	void OnDestroy ()
	{
		// This also runs for Destroy(this) in StepEnd, so the pause listener is removed in every
		// case.
		pauseController.IsPausedChanged -= HandleIsPausedChanged;
	}

	void SpawnRandomGate() {
		GameObject randomGate = GameObject.Find("Tutorial").GetComponent<TutorialGateController>().AddGate(center, size, 1f);
		randomGate.GetComponent<TutorialGate>().MoveConstantSpeed(0.4f);
		
		// Each spawn changes either the column or the width, never both. center walks within 3..5
		// and size steps among 1, 3 and 5, always to a neighbouring value.
		if (Random.value < 0.5f) {
			// Column changes
			if (center == 3) {
				// far left
				center++;
			} else if (center == 5) {
				// far right
				center--;
			} else {
				// center
				if (Random.value < 0.5f) {
					center++;
				} else {
					center--;
				}
			}
		} else {
			switch (size) {
			case 1:
				size = 3;
				break;
			case 3:
				if (Random.value < 0.5f) {
					size = 1;
				} else {
					size = 5;
				}
				break;
			case 5:
				size = 3;
				break;
			}
		}
	}
}
