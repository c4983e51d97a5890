/*
 * Keeps, across scene loads, the name of the focus point the menu camera should restore.
 */
using UnityEngine;

public sealed class MenuCameraSettings : MonoBehaviour
{
    public string focusPointName;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
