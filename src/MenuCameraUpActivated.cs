/*
 * Makes activating this object's mesh button call GoUp on the MenuCameraScript of the object named
 * Camera.
 */
using UnityEngine;

public sealed class MenuCameraUpActivated : MonoBehaviour
{
    private void Awake()
    {
        MeshButtonScript button = gameObject.GetComponent<MeshButtonScript>();
        button.Activated += delegate
        {
            GameObject.Find("Camera").GetComponent<MenuCameraScript>().GoUp();
        };
    }
}
