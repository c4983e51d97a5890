/*
 * Persistent carrier of the selected LevelInfo, renamed so lookups by the name MenuSettings find
 * it.
 */
using UnityEngine;

public sealed class MenuSettingsScript : MonoBehaviour
{
    public LevelInfo LevelInfo;

    private void Awake()
    {
        name = "MenuSettings";
        DontDestroyOnLoad(gameObject);
    }
}
