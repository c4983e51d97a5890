/*
 * On activation, transits up to LevelPackScene when the active social service's local user is
 * authenticated, otherwise to AuthenticateScene. Authentication is checked at press time, not at
 * Start.
 */
using UnityEngine;

public sealed class PlayActivated : MonoBehaviour {

	void Start () {
		MeshButtonScript button = GetComponent<MeshButtonScript>();
		ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
		TransitionScript transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
		button.Activated += () => {
			if(social.LocalUser.IsAuthenticated) {
				transition.Transit("LevelPackScene", Transition.Up);
			}
			else {
				transition.Transit("AuthenticateScene", Transition.Up);
			}
		};
	}
}
