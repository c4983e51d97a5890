/*
 * Loads previousScene immediately when Escape, the Android back key, is pressed.
 */
using UnityEngine;

public sealed class BackShortcutEnterScene : MonoBehaviour {
	public string previousScene;
	
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.LoadLevel (previousScene);
		}
	}
}
