/*
 * Destroys every child of this object each time the camera's transition ends, and removes that
 * same handler when this object is destroyed.
 */
using UnityEngine;

public class DestroyChildrenOnTransitionEnd : MonoBehaviour {
	/// <summary>
	/// Kept so OnDestroy can unsubscribe this exact delegate instance.
	/// </summary>
	TransitionScript.TransitionHandler onTransitionEnd;
	
	// Use this for initialization
	void Start () {
		Services.Camera.GetComponent<TransitionScript>().OnTransitionEnd += onTransitionEnd = delegate {
			foreach (GameObject child in gameObject.GetChildren()) {
				Destroy( child );
			}
		};
	}
	
	void OnDestroy () {
		if (Services.Camera != null) {
			Services.Camera.GetComponent<TransitionScript>().OnTransitionEnd -= onTransitionEnd;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
