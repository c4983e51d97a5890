using UnityEngine;

/// <summary>
/// Starts the focused level only if its required lock code is in the cache.
/// </summary>
public sealed class PlayButton : MonoBehaviour
{
    void Start()
    {
        // Looked up once at start; the closure reads the focused level only when pressed.
        var lockCodeCache = GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().LockCodeCache;
        var transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
        var menuSettings = GameObject.Find("MenuSettings").GetComponent<MenuSettingsScript>();
        var levelFocused = GameObject.Find("ScrollBar").GetComponent<LevelFocusedScript>();
        var button = GetComponent<MeshButtonScript>();
        button.Activated += () => 
        {
            // Pressing on a locked or missing level does nothing.
            if (levelFocused.LevelInfo != null && lockCodeCache.Contains(levelFocused.LevelInfo.requiredLockCode))
            {
                menuSettings.LevelInfo = levelFocused.LevelInfo;
                transition.Transit("GameScene", Transition.Down);
            }
        };
    }
}
