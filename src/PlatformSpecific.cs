/*
 * Destroys its own game object at startup when the flag for the running platform is off, so a
 * scene can keep an object only on chosen platforms. Every flag defaults to true, and platforms
 * not listed in the switch always keep the object.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public sealed class PlatformSpecific : MonoBehaviour {
    public bool windowsEditor = true;
    public bool windows = true;
    public bool ios = true;
    public bool iosEditor = true;
    public bool android = true;
    public bool wp8 = true;

    void Awake() {
        switch(Application.platform) {
            case RuntimePlatform.WindowsEditor:
                if(!windowsEditor) {
                    Destroy(gameObject);
                }
                break;

            case RuntimePlatform.WindowsPlayer:
                if(!windows) {
                    Destroy(gameObject);
                }
                break;

            case RuntimePlatform.IPhonePlayer:
                if(!ios) {
                    Destroy(gameObject);
                }
                break;

            // The iosEditor flag is the one checked for the macOS editor.
            case RuntimePlatform.OSXEditor:
                if(!iosEditor) {
                    Destroy(gameObject);
                }
                break;

            case RuntimePlatform.Android:
                if(!android) {
                    Destroy(gameObject);
                }
                break;

            case RuntimePlatform.WP8Player:
                if(!wp8) {
                    Destroy(gameObject);
                }
                break;
            default:
                break;
        }
    }
}
