/*
 * Makes activating this object's mesh button call GoRight on the MenuCameraScript of the object
 * named Camera.
 */
using UnityEngine;

public sealed class MenuCameraRightActivated : MonoBehaviour
{
    private void Awake()
    {
        MeshButtonScript button = gameObject.GetComponent<MeshButtonScript>();
        button.Activated += delegate
        {
            GameObject.Find("Camera").GetComponent<MenuCameraScript>().GoRight();
        };
    }
}
