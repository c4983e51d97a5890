/*
 * When the multiplier drops to 1, this sets fixed pixel offsets on the camera's split effect and
 * ramps its Percentage from 0 to 1 over duration seconds. The ramp pauses while the game is
 * paused.
 */
using UnityEngine;

public sealed class RgbaSplitMultiplierLost : MonoBehaviour
{
	public Vector2 redOffset = new Vector2(6.0f, 2.0f);
	public Vector2 greenOffset = new Vector2(-6.0f, 2.0f);
	public Vector2 blueOffset = new Vector2(0.0f, -4.0f);
	public Vector2 alphaOffset = new Vector2(0.0f, 0.0f);

	public float duration = 1.0f;

	private PauseControllerScript pauseController;
	private RgbaSplitEffect rgbaSplitEffect;
	
	private bool splitEnabled;
	private float time;
	
	#region MonoBehaviour

	private void Awake()
	{
		pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
		rgbaSplitEffect = GameObject.Find("Camera").GetComponent<RgbaSplitEffect>();

		// Subscribed in Awake; each drop to 1 restarts the ramp from 0.
		GameObject.Find ("MultiplierTracker").GetComponent<MultiplierTrackerScript> ().MultiplierChanged += delegate(int multiplierSnapshot) 
		{
			if(multiplierSnapshot == 1) 
			{
				splitEnabled = true;
				time = 0.0f;
				
				rgbaSplitEffect.RedOffset = redOffset;
				rgbaSplitEffect.GreenOffset = greenOffset;
				rgbaSplitEffect.BlueOffset = blueOffset;
				rgbaSplitEffect.AlphaOffset = alphaOffset;
			}
		};
	}

	private void Start()
	{
		splitEnabled = false;
	}
	
	private void Update()
	{
		if (splitEnabled)
		{
			if (!pauseController.IsPaused)
			{
				time += Time.deltaTime;
				
				// Clamping makes the last value exactly 1 so the equality check below can end the
				// ramp. With duration 1, a time of 1.03 becomes 1.
				if (time > duration)
				{
					time = duration;
				}
				
				// Halfway through, with time 0.5 and duration 1, Percentage is 0.5.
				rgbaSplitEffect.Percentage = time / duration;
				
				if (time == duration)
				{
					splitEnabled = false;
				}
			}
		}
	}
	
	#endregion
}
