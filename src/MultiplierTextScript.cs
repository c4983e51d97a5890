/*
 * Shows the tracker's multiplier as text each time it changes; for example, 3 becomes "x3".
 */
using UnityEngine;

public sealed class MultiplierTextScript : MonoBehaviour {
	void Awake() {
		GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().MultiplierChanged += 
				delegate (int multiplierSnapshot) {
			gameObject.GetComponent<TextMesh>().text = "x" + multiplierSnapshot;
		};
	}
}
