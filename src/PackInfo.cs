/*
 * A pack folder path that PackFocusedScript copies when its element gains focus.
 */
using UnityEngine;

public class PackInfo : MonoBehaviour
{
    public string path;
}
