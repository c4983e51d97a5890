/*
 * Makes this mesh button load a scene, through TransitAway when away is set and through Transit
 * otherwise. TransitAway ignores presses while busy.
 */
using UnityEngine;

public class TransitionButtonActivatorScript : MonoBehaviour {
	public string scene;
	public Transition direction;
	public bool away;
	
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<MeshButtonScript>().Activated += delegate {
			if (away) {
				Services.Camera.GetComponent<TransitionScript>().TransitAway(scene, direction);
			} else {
				Services.Camera.GetComponent<TransitionScript>().Transit(scene, direction);
			}
		};
	}
}
