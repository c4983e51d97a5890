/*
 * On Escape, animates back to previousScene through the camera's TransitionScript in the chosen
 * direction. The done flag makes later presses during the transition do nothing.
 */
using UnityEngine;

public sealed class BackShortcutTransition : MonoBehaviour {
	public string previousScene;
	public Transition direction;

	private bool done;

	void Start () {
		done = false;
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && !done) {
			TransitionScript transition = GameObject.Find ("Camera").GetComponent<TransitionScript>();
			transition.Transit(previousScene, direction);
			done = true;
		}
	}
}
