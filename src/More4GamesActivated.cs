/*
 * Hides this object on devices whose model contains amazon; on other devices, activating the
 * button opens a store page URL.
 */
using UnityEngine;

public sealed class More4GamesActivated : MonoBehaviour {

	void Awake () {
		if(SystemInfo.deviceModel.ToLower().Contains("amazon")) {
			gameObject.SetActive(false);
		}
		else {
			MeshButtonScript button = GetComponent<MeshButtonScript>();
			button.Activated += () => {
				Application.OpenURL("http://play.google.com/store/apps/developer?id=Example+Studio");
			};
		}
	}
}
