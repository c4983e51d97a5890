/*
 * Connects its button to Authenticator.Skip. The authenticator's done flag makes every press after
 * the first do nothing.
 */
using UnityEngine;

public sealed class SkipButton : MonoBehaviour {
	void Awake () {
		MeshButtonScript button = this.GetComponent<MeshButtonScript> ();
		Authenticator authenticator = GameObject.Find ("Authenticator").GetComponent<Authenticator> ();

		button.Activated += delegate() {
			authenticator.Skip ();
		};
	}
}
