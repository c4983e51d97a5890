/*
 * Replaces this text mesh's text with the stored preference string under playerPrefKey. When the
 * key is absent, the text set in the scene stays.
 */
using UnityEngine;

public sealed class TextFromPlayerPref : MonoBehaviour {
	public string playerPrefKey;
	
	// Use this for initialization
	void Start () {
		PlayerPrefsManager ppm = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		
		TextMesh tm = GetComponent<TextMesh>();
		
		if (ppm.HasKey(playerPrefKey)) {
			tm.text = ppm.GetString(playerPrefKey);
		}
	}
}
