using UnityEngine;

public sealed class MenuMusicPause : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Pauses the menu music on the object named Camera when this object starts.
		MenuMusic mm = GameObject.Find("Camera").GetComponent<MenuMusic>();
		
		mm.Pause();
	}
}
