/*
 * Makes this mesh button transit to LevelPackScene in the chosen direction. Transit queues the
 * request if a transition is already running.
 */
using UnityEngine;

public sealed class TransitionBackLevelPackActivated : MonoBehaviour {
	public Transition direction;

	void Start () {
        TransitionScript transition = GameObject.Find("Camera").GetComponent<TransitionScript>();

        MeshButtonScript button = GetComponent<MeshButtonScript>();
        button.Activated += delegate {
            transition.Transit("LevelPackScene", direction);
        };
	}
}	
