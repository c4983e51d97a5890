/*
 * On activation, records which level portal to focus and transits upward to LevelPackScene; the
 * transition script is looked up once, in Awake.
 */
using UnityEngine;

public sealed class EnterLevelPackActivated : MonoBehaviour {

	public LevelInfo levelInfo;

	void Awake () {
		MeshButtonScript buttonScript = gameObject.GetComponent<MeshButtonScript>();
		TransitionScript transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
		buttonScript.Activated += () => {
			if(levelInfo != null) {
				MenuCameraSettings menuCameraSettings = GameObject.Find("MenuCameraSettings").GetComponent<MenuCameraSettings>();
				// The name is LevelPortal_ plus the level's Hash; without a levelInfo the stored
				// name stays as it was.
				menuCameraSettings.focusPointName = "LevelPortal_" + levelInfo.Hash;
				}
			transition.Transit("LevelPackScene", Transition.Up);
		};
	}
}
