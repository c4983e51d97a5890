/*
 * Opens this object's warp when the menu camera becomes focused on this focus point. It closes the
 * warp whenever the camera enters any other state.
 */
using UnityEngine;

public sealed class WarpFocusedScript : MonoBehaviour {
    public MenuCameraFocusPoint focusPoint;

    void Awake() {
        if (focusPoint == null) {
            focusPoint = gameObject.GetComponent<MenuCameraFocusPoint>();       
        }

        WarpScript warpScript = gameObject.GetComponent<WarpScript>();
        MenuCameraScript menuCameraScript = GameObject.Find("Camera").GetComponent<MenuCameraScript>();

        menuCameraScript.StateChanged += delegate(MenuCameraScript.MenuCameraState stateSnapshot) {
            if (stateSnapshot == MenuCameraScript.MenuCameraState.Focused) {
                // Being focused on a different point changes nothing here, so the warp stays as it
                // was.
                if (menuCameraScript.CurrentFocusPoint == focusPoint) {
                    warpScript.Open();
                }
            } else {
                warpScript.Close();
            }
        };
    }
}
