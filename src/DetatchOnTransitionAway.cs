using UnityEngine;

public class DetatchOnTransitionAway : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Unparents this object when a transition-away starts, so it no longer follows its parent.
		Services.Camera.GetComponent<TransitionScript>().OnTransitionAway += delegate {
			transform.parent = null;
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
