/*
 * On activation, stores LevelPackScene under the MenuToLoad preference key and then loads
 * MenuEntryScene; the preference is written before the load call.
 */
using UnityEngine;

public sealed class ExitActivatedScript : MonoBehaviour {

	void Start () {
		MeshButtonScript script = gameObject.GetComponent<MeshButtonScript>();
		PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		script.Activated += () => {
			playerPrefsManager.SetString("MenuToLoad", "LevelPackScene");
			Application.LoadLevel("MenuEntryScene");
		};
	}
	
}
