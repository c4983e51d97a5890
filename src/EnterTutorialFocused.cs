using UnityEngine;

/// <summary>
/// Loads the tutorial once focused on this object, first recording where the menu camera should
/// focus afterwards.
/// </summary>
public sealed class EnterTutorialFocused : MonoBehaviour {
	public MenuCameraFocusPoint afterFocusPoint;

	void Start () {
		GameObject cameraObject = GameObject.Find("Camera");
		var menuCamera = cameraObject.GetComponent<MenuCameraScript>();
		MenuCameraScript.MenuCameraStateHandler action = (MenuCameraScript.MenuCameraState stateSnapshot) =>
		{
			if((stateSnapshot == MenuCameraScript.MenuCameraState.Focused)
				&& (menuCamera.CurrentFocusPoint.gameObject == gameObject))	
			{
				GameObject menuCameraSettingsObject = GameObject.Find("MenuCameraSettings");
				// Settings are created on demand and survive the scene load, so the focus name
				// outlasts it.
				if(menuCameraSettingsObject == null) {
					menuCameraSettingsObject = new GameObject("MenuCameraSettings");
					menuCameraSettingsObject.AddComponent<MenuCameraSettings>();
					DontDestroyOnLoad(menuCameraSettingsObject);
				}
				var menuCameraSettings = menuCameraSettingsObject.GetComponent<MenuCameraSettings>();
				// A null focusPointName is stored when no afterFocusPoint is set.
				if(afterFocusPoint == null) {
					menuCameraSettings.focusPointName = null;
				}
				else {
					menuCameraSettings.focusPointName = afterFocusPoint.name;
				}

				Application.LoadLevel("TutorialScene");
			}
		};
		// Never unsubscribed, and the handler uses only this object and the camera.
		menuCamera.StateChanged += action;
	}
}
