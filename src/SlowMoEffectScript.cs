/*
 * Added to the player when slow-mo is picked up. It drives the music pitch from 1 down to 0.7 over
 * 2 s, holds it for 4 s and raises it back to 1 over 2 s, which is 8 s in all. It also tints the
 * background and destroys itself when the animation reports Finished. OnDestroy puts the pitch
 * back to 1 and withdraws the tint.
 */
using UnityEngine;

public sealed class SlowMoEffectScript : MonoBehaviour
{
	public  const float FadeInDuration  = 2.0f;
	public  const float FadeOutDuration = 2.0f;
   	public  const float StayDuration   = 4.0f;
   	public  const float Amount          = 0.7f;
   
   	private Color slowMoBackgroundColor = new Color(0.07450981f, 0.007843138f, 0.16078432f);
   	private ColorApplication colorApplication;

	private IAnimation slowMoAnimation;

	private BackgroundColorManager backgroundColorManager;
	private MotionBlurEffect mobileMotionBlurScript;

	private float time;
	
	#region MonoBehaviour
	
	private void Awake()
	{
		backgroundColorManager = GameObject.Find("BackgroundColorManager").GetComponent<BackgroundColorManager>();
		colorApplication = new ColorApplication(slowMoBackgroundColor, 99999);

        slowMoAnimation = LerpAnimation.Create(1f, Amount, FadeInDuration).
            Chain(DelayAnimation.Create(Amount, StayDuration)).
            Chain(LerpAnimation.Create(Amount, 1f, FadeOutDuration));
        
		// Finishing the chain removes the component, which triggers the cleanup in OnDestroy.
		slowMoAnimation.StateChanged += (stateSnapshot) => {
			if(stateSnapshot == AnimationState.Finished) {
				Destroy (this);
			}
		};
	}

	private void Start()
    {
        slowMoAnimation.Play();

		GameObject triggerText = Instantiate(Services.GameScript.triggerText) as GameObject;

		MultiLanguageProvider mlp = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>();
		triggerText.GetComponent<TriggerText>().Setup(mlp.MultiLanguage.GetText("SlowMo"));

		backgroundColorManager.Apply(colorApplication);
		time = 0.0f;
	}

	private void Update()
    {
    	// While paused, the animation stops and the pitch stays where it was.
    	if (Services.PauseControllerScript.IsPaused)
    	{
    		return;
    	}
    	
		slowMoAnimation.Update(Time.deltaTime);
	
        // Music pitch follows the animation value directly: 0.7 throughout the hold, 1 at both
        // ends.
        Services.MusicScript.audio.pitch = slowMoAnimation.Current;
		
		time += Time.deltaTime;

		if (time < (FadeInDuration + StayDuration))
		{
		}
		else if (time > (FadeInDuration + StayDuration + FadeOutDuration))
		{
			time = (FadeInDuration + StayDuration + FadeOutDuration);
		}
    }

	private void OnDestroy()
	{
		// The pitch is reset here so an early removal also leaves the music at normal speed.
		Services.MusicScript.audio.pitch = 1.0f;
		backgroundColorManager.Withdraw(colorApplication);
	}
    
    #endregion
}
