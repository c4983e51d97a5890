using UnityEngine;

/// <summary>
/// Restores the camera to the focus point remembered across scenes, dropping in from above.
/// </summary>
public sealed class MenuCameraPersistenceScript : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
        GameObject go = GameObject.Find("MenuCameraSettings");

        if (go != null)
        {
            MenuCameraSettings cameraSettings = go.GetComponent<MenuCameraSettings>();

            GameObject focus = GameObject.Find(cameraSettings.focusPointName);

            // A point this scene does not hold (the name may be a scroll bar element's) gives way to
            // the camera's initial focus point.
            if (!focus || !focus.GetComponent<MenuCameraFocusPoint>())
            {
                focus = gameObject.GetComponent<MenuCameraScript>().initialFocusPoint;
            }

            // With neither, the restore is skipped silently, so the error below never fires for it.
            if (!focus)
            {
                return;
            }

            if (focus == null)
            {
                Debug.LogError("The focus point ("
                    + cameraSettings.focusPointName
                    + ") given in the menu camera settings could not be found! ");
                return;
            }

            MenuCameraFocusPoint focusPoint = focus.GetComponent<MenuCameraFocusPoint>();

            if (focusPoint == null)
            {
                Debug.LogError("The focus point ("
                    + cameraSettings.focusPointName
                    + ") given in the menu camera settings is not actually a focus point! ");
                return;
            }

            // Starting 400 units above makes the camera fly down into place via its transition.
            transform.position = focusPoint.CameraPosition + 400f*Vector3.up;
            // No swipe sound on this automatic restore.
            gameObject.GetComponent<MenuCameraScript>().Focus(focusPoint, false);
        }
    }

    /// <summary>
    /// The camera is kept across loads, so every scene it arrives in is restored too.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        Start();
    }
}
