using UnityEngine;

public sealed class MenuMusicStop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Stops the menu music and rewinds to the first track.
		MenuMusic mm = GameObject.Find("Camera").GetComponent<MenuMusic>();
		
		mm.Stop();
	}
}
