using UnityEngine;

public class DetatchOnTransitionAway : MonoBehaviour {
	TransitionScript.TransitionHandler onTransitionAway;

	// Use this for initialization
	void Start () {
		// Unparents this object when a transition-away starts, so it no longer follows its parent.
		Services.Camera.GetComponent<TransitionScript>().OnTransitionAway += onTransitionAway = delegate {
			transform.parent = null;
		};
	}
	
	void OnDestroy () {
		if (Services.Camera != null) {
			Services.Camera.GetComponent<TransitionScript>().OnTransitionAway -= onTransitionAway;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
