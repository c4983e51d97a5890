/*
 * Starts the game scene for the focused level when this mesh button is pressed, provided that
 * level is unlocked.
 */
using UnityEngine;

public sealed class PlayButton : MonoBehaviour
{
    void Start()
    {
        var lockCodeCache = GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().LockCodeCache;
        var transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
        var menuSettings = GameObject.Find("MenuSettings").GetComponent<MenuSettingsScript>();
        // The portal wheel, where there is one, hands its focused level to its own LevelPortal.
        var wheel = (PortalWheelScript)FindObjectOfType(typeof(PortalWheelScript));
        // With a wheel in the scene, the scroll bar is not looked up at all.
        var levelFocused = wheel ? null : GameObject.Find("ScrollBar").GetComponent<LevelFocusedScript>();
        var button = GetComponent<MeshButtonScript>();
        button.Activated += () => 
        {
            // The level is read on each press, so it follows the current focus; a null or locked
            // level makes the press do nothing.
            var levelInfo = wheel ? wheel.GetComponent<LevelPortal>().levelInfo : levelFocused.LevelInfo;
            if (levelInfo != null && lockCodeCache.Contains(levelInfo.requiredLockCode))
            {
                menuSettings.LevelInfo = levelInfo;
                transition.Transit("GameScene", Transition.Down);
            }
        };
    }
}
