/*
 * Makes activating this object's mesh button call GoDown on the MenuCameraScript of the object
 * named Camera.
 */
using UnityEngine;

public sealed class MenuCameraDownActivated : MonoBehaviour
{
    private void Awake()
    {
        MeshButtonScript button = gameObject.GetComponent<MeshButtonScript>();
        button.Activated += delegate
        {
            GameObject.Find("Camera").GetComponent<MenuCameraScript>().GoDown();
        };
    }
}
