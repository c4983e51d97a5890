/*
 * Each frame turns this object to face the scene object named "Camera", which is looked up once in
 * Awake.
 */
using UnityEngine;

public sealed class LookAtCameraScript : MonoBehaviour {
    private GameObject activeCamera;

    private void Awake() {
        activeCamera = GameObject.Find("Camera");
    }

    private void Update() {
        transform.LookAt(activeCamera.transform);
    }
}
