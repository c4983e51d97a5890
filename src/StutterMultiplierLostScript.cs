/*
 * Each time the multiplier tracker reports a drop to 1, this stutters the music for stutterTime
 * seconds.
 */
using UnityEngine;

public sealed class StutterMultiplierLostScript : MonoBehaviour
{
	public float stutterTime = 1.0f;
	
	#region MonoBehaviour
	
	private void Awake()
	{
		MusicScript musicScript = GameObject.Find("MusicPlayer").GetComponent<MusicScript>();

		// stutterTime is read when the event fires, so later changes to the field still take
		// effect.
		GameObject.Find ("MultiplierTracker").GetComponent<MultiplierTrackerScript> ().MultiplierChanged += delegate(int multiplierSnapshot) 
		{
			if (multiplierSnapshot == 1)
			{
				musicScript.Stutter(stutterTime);
			}
		};
	}
	
	#endregion
}
