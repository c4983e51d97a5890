using UnityEngine;

/**
* Concept: Make menu items transit to another screen when clicked
*
* References: TransitionScript
*
* Ref Usage:
*	Add this script to any GameObject with a MeshButtonScript to make it transit to another scene when clicked on
*/ 

public sealed class TransitionActivated : MonoBehaviour {
    /// <summary>
    /// Scene name passed to Transit; the camera must be named Camera.
    /// </summary>
    public string scene;
    public Transition direction;

	void Start () {
        TransitionScript transition = GameObject.Find("Camera").GetComponent<TransitionScript>();

        MeshButtonScript button = GetComponent<MeshButtonScript>();
        // Transit queues the request when a transition is already running.
        button.Activated += delegate {
            transition.Transit(scene, direction);
        };
	}
}	
