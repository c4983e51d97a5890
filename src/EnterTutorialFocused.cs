/*
 * When the menu camera becomes Focused on this object, stores the focus point to return to in a
 * MenuCameraSettings object and loads TutorialScene. The handler is kept in a field so that
 * OnDestroy removes the same delegate that Start added.
 */
using UnityEngine;

public sealed class EnterTutorialFocused : MonoBehaviour {
	public MenuCameraFocusPoint afterFocusPoint;

	private MenuCameraScript menuCamera;
	private MenuCameraScript.MenuCameraStateHandler onStateChanged;

	void Start () {
		GameObject cameraObject = GameObject.Find("Camera");
		menuCamera = cameraObject.GetComponent<MenuCameraScript>();
		onStateChanged = (MenuCameraScript.MenuCameraState stateSnapshot) =>
		{
			if((stateSnapshot == MenuCameraScript.MenuCameraState.Focused)
				&& (menuCamera.CurrentFocusPoint.gameObject == gameObject))	
			{
				GameObject menuCameraSettingsObject = GameObject.Find("MenuCameraSettings");
				if(menuCameraSettingsObject == null) {
					menuCameraSettingsObject = new GameObject("MenuCameraSettings");
					menuCameraSettingsObject.AddComponent<MenuCameraSettings>();
					// Created only when missing and kept across scene loads, so the stored name
					// outlives the load of TutorialScene.
					DontDestroyOnLoad(menuCameraSettingsObject);
				}
				var menuCameraSettings = menuCameraSettingsObject.GetComponent<MenuCameraSettings>();
				// A null afterFocusPoint clears the name instead of leaving an earlier one in
				// place.
				if(afterFocusPoint == null) {
					menuCameraSettings.focusPointName = null;
				}
				else {
					menuCameraSettings.focusPointName = afterFocusPoint.name;
				}

				Application.LoadLevel("TutorialScene");
			}
		};
		menuCamera.StateChanged += onStateChanged;
	}

	/// <summary>
	/// Unsubscribes so the kept camera does not call into a destroyed component after this object
	/// is gone.
	/// </summary>
	void OnDestroy() {
		menuCamera.StateChanged -= onStateChanged;
	}
}
