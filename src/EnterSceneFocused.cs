/*
 * Watches the menu camera's state and loads scene once the camera reports Focused with this object
 * as its current focus point. Subscribes in Awake and unsubscribes in OnDestroy, finding the
 * object named Camera again each time.
 */
using UnityEngine;

public sealed class EnterSceneFocused : MonoBehaviour {
	public string scene = "LevelPackScene";

	void Awake () {
		var menuCamera = GameObject.Find("Camera").GetComponent<MenuCameraScript>();
		menuCamera.StateChanged += StateChanged;
	}
	
	void OnDestroy() {
		var menuCamera = GameObject.Find("Camera").GetComponent<MenuCameraScript>();
		menuCamera.StateChanged -= StateChanged;
	}
	
	void StateChanged(MenuCameraScript.MenuCameraState stateSnapshot) {
		var menuCamera = GameObject.Find("Camera").GetComponent<MenuCameraScript>();
		
		if((stateSnapshot == MenuCameraScript.MenuCameraState.Focused)
			&& (menuCamera.CurrentFocusPoint.gameObject == gameObject)) {
				Application.LoadLevel(scene);
		}
	}
}
