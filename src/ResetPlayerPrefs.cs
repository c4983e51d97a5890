using UnityEngine;

public sealed class ResetPlayerPrefs : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		// Wipes every saved preference and quits at once, so this belongs only in a scene built
		// for resetting.
		PlayerPrefs.DeleteAll ();
		Application.Quit ();

	}
}
