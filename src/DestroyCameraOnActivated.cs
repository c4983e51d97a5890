using UnityEngine;

/**
* Concept: destroy camera on exit to next scene
*
* References: TransitionActivated
*
* Ref Usage:
*   used by buttons that transit away from the menu scenes
*/ 

public class DestroyCameraOnActivated : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		MeshButtonScript button = gameObject.GetComponent<MeshButtonScript>();
		// On activation, marks the persistent camera to be destroyed at the next scene load.
		button.Activated += delegate { 
			Services.Camera.GetComponent<Persistent>().destroyOnLoad = true;
		};
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
