/*
 * At Start, picks a touch control scheme from the "ControlScheme" preference and adds the matching
 * input component to this object, passing on the blocked sound. "Tap" gives TapInput, while
 * "Swipe" and any other value give SwipeInput.
 */
using UnityEngine;

public sealed class PlayerPrefsInput : MonoBehaviour {
    public AudioClip blockedSound;

    void Start() {
        var manager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
        switch(manager.GetString("ControlScheme")) {
            case "Swipe": {
                var swipeScript = gameObject.AddComponent<SwipeInput>();
                swipeScript.blockedSound = blockedSound;
                break;
            }
            case "Tap": {
                var tapScript = gameObject.AddComponent<TapInput>();
                tapScript.blockedSound = blockedSound;
                break;
            }
            default: {
                var swipeScript = gameObject.AddComponent<SwipeInput>();
                swipeScript.blockedSound = blockedSound;
                break;
            }
        }
    }

}
