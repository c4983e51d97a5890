/*
 * A menu stop: it holds links to the neighbouring stops in four directions, and CameraPosition is
 * cameraOffset placed in this object's local space.
 */
using UnityEngine;

public sealed class MenuCameraFocusPoint : MonoBehaviour
{
    public GameObject focusPointLeft;
    public GameObject focusPointRight;
    public GameObject focusPointUp;
    public GameObject focusPointDown;
    public Vector3 cameraOffset = new Vector3(12, 0, -50);

    public Vector3 CameraPosition
    {
        get { return transform.TransformPoint(cameraOffset); }
    }
}
