using UnityEngine;

public sealed class MenuMusicPlay : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Starts the menu music; has no effect if it is already playing.
		MenuMusic mm = GameObject.Find("Camera").GetComponent<MenuMusic>();
		
		mm.Play();
	}
}
