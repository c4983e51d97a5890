/*
 * Shows "Score: " followed by each value MultiplierTracker sends through MultiplierChanged.
 */
using UnityEngine;

public sealed class GameOverScoreText : MonoBehaviour
{
	private void Awake()
	{
		GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().MultiplierChanged += (multiplierSnapshot) =>
	    {
            this.gameObject.GetComponent<TextMesh>().text = "Score: " + multiplierSnapshot;
	    };
	}
}
