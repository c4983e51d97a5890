using UnityEngine;

public class DestroyChildrenOnTransitionEnd : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Clears this object's children once the camera's transition finishes.
		Services.Camera.GetComponent<TransitionScript>().OnTransitionEnd += delegate {
			foreach (GameObject child in gameObject.GetChildren()) {
				Destroy( child );
			}
		};
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
