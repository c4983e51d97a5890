/*
 * Shows this object only once a TutorialCompleted key exists. Setting toggle inverts that, so the
 * object shows before completion instead.
 */
using UnityEngine;

public sealed class SwitchActiveByFirstRun : MonoBehaviour {

	public bool toggle;

	private void Start() {
		PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		bool active = playerPrefsManager.HasKey("TutorialCompleted");
		gameObject.SetActive(active ^ toggle);
	}
}
