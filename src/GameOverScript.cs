/*
 * The first crash starts a pitch fade from 1 to 0 and shows the retry button. When the fade
 * completes, input is disabled and OnGameOver fires. Update drives the fade and returns it to
 * Ready afterwards, with the pitch left at 0.
 */
using System;
using UnityEngine;

public class GameOverScript : MonoBehaviour
{
	private IAnimation musicFade;
	public Action OnGameOver;
	public GameObject retryButton;
    
	private void Start ()
	{
        GameObject.Find("CollisionChecker").GetComponent<CollisionChecker>().OnPlayerCollide += OnPlayerCollide;

		musicFade = LerpAnimation.Create(1, 0, 1).Then(() =>
		{
			OnGameEnd();
		});

		// The empty handler keeps OnGameOver non-null, so invoking it in OnGameEnd does not throw
		// when nothing else has subscribed.
		OnGameOver += () =>
		{

		};
	}

	private void Update()
	{
		musicFade.Update(Time.deltaTime);

		if (musicFade.State == AnimationState.Playing)
			Services.MusicScript.audio.pitch = musicFade.Current;
		else if (musicFade.State == AnimationState.Finished)
		{
			musicFade.Pause();
			musicFade.Reset();
			Services.MusicPlayer.audio.pitch = 0;
		}
	}
    
	private void OnPlayerCollide()
	{
		// The Ready check keeps repeated crashes from starting the fade again.
		if (musicFade.State == AnimationState.Ready)
		{
			musicFade.Play();
			retryButton.GetComponent<SliderScript>().Activate();
		}		
	}
    
    private void OnGameEnd()
    {
        if (Services.PlayerScript.GetComponent<SwipeInput>() != null)
        {
            Services.PlayerScript.GetComponent<SwipeInput>().ResizeEnabled = false;
            Services.PlayerScript.GetComponent<SwipeInput>().MoveEnabled = false;
        }
        if (Services.PlayerScript.GetComponent<TapInput>() != null)
        {
            Services.PlayerScript.GetComponent<TapInput>().ResizeEnabled = false;
            Services.PlayerScript.GetComponent<TapInput>().MoveEnabled = false;
        }
        OnGameOver();
    }
}
