/*
 * Plays activatedAudioClip at the world origin each time this object's button is activated.
 */
using UnityEngine;

public sealed class SoundActivatedScript : MonoBehaviour {

	public AudioClip activatedAudioClip;

	void Awake () {
		gameObject.GetComponent<MeshButtonScript>().Activated += () => {
			AudioSource.PlayClipAtPoint(activatedAudioClip, Vector3.zero);
		};
	}
}
