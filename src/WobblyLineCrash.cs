/*
 * When the multiplier drops to 1, this disturbs the WobblyLineCpu on the same object with fixed
 * parameters. If no MultiplierTracker exists, nothing is subscribed.
 */
using UnityEngine;

public sealed class WobblyLineCrash : MonoBehaviour
{
    private void Awake()
	{
		GameObject multiplierTrackerObj = GameObject.Find("MultiplierTracker");
        if (multiplierTrackerObj == null)
        {
            return;
        }

		MultiplierTrackerScript multiplierTracker = multiplierTrackerObj.GetComponent<MultiplierTrackerScript>();

		// The component is fetched once here and captured by the handler below.
		WobblyLineCpu wobblyLine = this.GetComponent<WobblyLineCpu>();

        multiplierTracker.MultiplierChanged += delegate(int multiplierSnapshot) 
		{
			if(multiplierSnapshot == 1)
			{
				wobblyLine.Disturb(0.4f, new Vector3(0.0f, 0.0f, -400.0f), 0.3f);
			}
		};
    }
}
