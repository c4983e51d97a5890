/*
 * When this object's MeshButtonScript is activated, goes on to the level pack list. On a first run
 * it instead marks the tutorial as seen and moves down to the tutorial scene. The flag is written
 * before leaving, so the tutorial is reached this way only once.
 */
using UnityEngine;

public class IgnoreWarning : MonoBehaviour {
	// Use this for initialization
	void Start () {
		MeshButtonScript button = gameObject.GetComponent<MeshButtonScript>();
		button.Activated += delegate() {
			TransitionScript transition = GameObject.Find ("Camera").GetComponent<TransitionScript>();
			PlayerPrefsManager playerPrefsManager = GameObject.Find ("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
			bool tutorialCompleted = playerPrefsManager.HasKey ("TutorialCompleted");
			if (tutorialCompleted) {
				transition.Transit("LevelPackScene", Transition.Up);
			} else {
				playerPrefsManager.SetInt ("TutorialCompleted", 1);
				transition.Transit("TutorialScene", Transition.Down);
			}
		};
	}
}
