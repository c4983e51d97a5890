/*
 * Drives the tutorial's step counter and gate feedback. Start waits until the end of the first
 * frame, turns off the player's move, resize and double-move input, puts the player on grid
 * position 5 and enters step 1. Other code then advances steps with NextStep and listens on the
 * step delegates and gate events. TutorialGate reports FailedGate and PassedGate, and the
 * setter-only properties let step handlers switch player input back on. Each input change reaches
 * only the SwipeInput or TapInput components present on the player.
 */
using UnityEngine;
using System.Collections;

public sealed class TutorialScript : MonoBehaviour
{
	public delegate void DelegateOnTutorialStepStart(int step);
	public delegate void DelegateOnTutorialStepEnd(int step);

	private int tutorialStep;
	
	public float controlsLockTime = 0.7f;

	public GameObject tutorialText;
	public GameObject progressText;
	public AudioClip tutorialMusic;
	public AudioClip holdCompleteSound;
	public AudioClip passedGate;
	
	public event System.Action OnFailedGate;
	public event System.Action OnPassedGate;

	public DelegateOnTutorialStepStart OnTutorialStepStart;
	public DelegateOnTutorialStepEnd OnTutorialStepEnd;

	private void Awake()
	{
		// No-op handlers keep every delegate and event non-null, so they can be invoked without
		// checks.
		OnTutorialStepStart += (int step) => { return; };
		OnTutorialStepEnd += (int step) => { return; };

		OnFailedGate += () => { return; };
		OnPassedGate += () => { return; };

		// Starts at 0 so the first NextStep call starts step 1.
		tutorialStep = 0;
	}

	private IEnumerator Start()
	{
	    // Wait for a single frame so that Awake on all objects has been called.
		yield return new WaitForEndOfFrame();
		
		if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
		{
			Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = false;
			Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = false;
			Services.PlayerScript.GetComponent<SwipeInput>().DoubleMoveEnabled = false;
		}
		
		if(Services.PlayerScript.GetComponent<TapInput>() != null)
		{
			Services.PlayerScript.GetComponent<TapInput>().MoveEnabled = false;
			Services.PlayerScript.GetComponent<TapInput>().ResizeEnabled = false;
		}
		
		Services.PlayerScript.SetPosGrid(5);
		Services.PlayerScript.DesiredPosition = 5;
		NextStep();
	}

	public void NextStep ()
	{
		// The old step's end is raised before the counter moves, then the new step's start.
		OnTutorialStepEnd(tutorialStep);
		tutorialStep++;
		OnTutorialStepStart(tutorialStep);
		
		// Shows completed steps: on step 1 the text reads 0/6.
		progressText.GetComponent<TextMesh>().text = tutorialStep - 1 + "/6";
	}
	
	public void FailedGate(TutorialGate gate)
	{
		OnFailedGate();
	}
	
	public void PassedGate(TutorialGate gate)
	{
		// Plays through the AudioSource on this object.
		audio.PlayOneShot(passedGate);
		OnPassedGate();
	}
	
	public bool MoveEnabled
	{
		set {
			if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
			{
				Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = value;
			}
			if(Services.PlayerScript.GetComponent<TapInput>() != null)
			{
				Services.PlayerScript.GetComponent<TapInput>().MoveEnabled = value;
			}
		}
	}
	
	public bool ResizeEnabled
	{
		set {
			if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
			{
				Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = value;
			}
			if(Services.PlayerScript.GetComponent<TapInput>() != null)
			{
				Services.PlayerScript.GetComponent<TapInput>().ResizeEnabled = value;
			}
		}
	}
	
	/// <summary>
	/// Only SwipeInput is changed here.
	/// </summary>
	public bool DoubleMoveEnabled
	{
		set {
			if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
			{
				Services.PlayerScript.GetComponent<SwipeInput>().DoubleMoveEnabled = value;
			}
		}
	}
	
	public bool BlockedSoundEnabled
	{
		set {
			if(Services.PlayerScript.GetComponent<SwipeInput>() != null)
			{
				Services.PlayerScript.GetComponent<SwipeInput>().BlockedSoundEnabled = value;
			}
		}
	}
}
