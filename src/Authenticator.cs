/*
 * Starts the platform sign-in when the scene loads, then leaves for the next scene through
 * NextScene. Either the sign-in callback or Skip triggers the move, whichever comes first. A
 * shared done flag lets only one of them act. If sign-in fails or is skipped, SkipAuthenticate is
 * stored. NextScene sends a first run to the tutorial and later runs to the level pack list.
 */
using UnityEngine;

public sealed class Authenticator : MonoBehaviour {
	PlayerPrefsManager playerPrefsManager;
	TransitionScript transition;
	/// <summary>
	/// Blocks a second scene change. OnDestroy also sets it, so a callback that arrives after the
	/// object is gone does nothing.
	/// </summary>
	bool done;

	void Start () {
		playerPrefsManager = GameObject.Find ("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		transition = GameObject.Find ("Camera").GetComponent<TransitionScript>();
		ISocial social = GameObject.Find ("SocialManager").GetComponent<SocialManager>().Active;

		done = false;
		
		System.Action<bool> authenticateCallback = delegate(bool isSuccess) {
			if (!done) {
				done = true;
				if (isSuccess) {
					// The sync result is ignored, and the scene changes right away without waiting
					// for it.
					social.Sync(delegate(bool result) {  });
				} else {
					playerPrefsManager.SetInt ("SkipAuthenticate", 1);
				}
				NextScene();
			}
		};

		social.LocalUser.Authenticate(authenticateCallback);
	}

	void OnDestroy () {
		done = true;
	}

	public void Skip () {
		if (!done) {
			done = true;
			playerPrefsManager.SetInt ("SkipAuthenticate", 1);
			NextScene();
		}
	}

	private void NextScene () {
		PlayerPrefsManager playerPrefsManager = GameObject.Find ("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		// The presence of the key is what matters, not its value. It is written just before the
		// first trip to the tutorial, so the tutorial is routed to only once.
		bool tutorialCompleted = playerPrefsManager.HasKey ("TutorialCompleted");
		if (tutorialCompleted) {
			transition.Transit("LevelPackScene", Transition.Up);
		} else {
			playerPrefsManager.SetInt ("TutorialCompleted", 1);
			transition.Transit("TutorialScene", Transition.Up);
		}
	}
}
