/*
 * Wipes tutorial and unlock progress once the button has been held down for holdTime seconds, then
 * returns to HomeScene. Update adds frame time while the state is Down and zeroes it in any other
 * state, so the hold must be unbroken. With holdTime 5 at 60 frames per second, that is about 300
 * consecutive frames.
 */
using UnityEngine;

public sealed class ResetButton : MonoBehaviour {

    public float holdTime = 5f;
    private MeshButtonScript meshButton;
    private float time;

    private void Awake() {
        meshButton = GetComponent<MeshButtonScript>();
    }

    private void Start() {
        time = 0f;
    }

    private void Update() {
        switch (meshButton.State) {
            case MeshButtonScript.ButtonState.Down:
                time += Time.deltaTime;
                if (time >= holdTime) {
                    var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
                    var transitionScript = GameObject.Find("Camera").GetComponent<TransitionScript>();

                    // The reset is reported before any prefs are deleted.
                    if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                        var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                        kissmetricsManager.Report("reset-progress");
                    }

                    playerPrefsManager.Delete("TutorialCompleted");
                    playerPrefsManager.Delete("LockCodeCache");
                    GameObject.Find("MenuCameraSettings").GetComponent<MenuCameraSettings>().focusPointName = string.Empty;
                    // Load runs after the "LockCodeCache" pref is deleted, so whatever it reads
                    // reflects the reset.
                    GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().Load();
                    // Zeroed before the transition so the reset doesn't repeat on the next frame
                    // while the button stays held.
                    time = 0f;
                    transitionScript.Transit("HomeScene", Transition.Up);
                }
            break;

            default:
                time = 0f;
                break;
        }
    }
}
