/*
 * Leaves the settings screen: goes to TapControlsScene only when the control scheme was switched
 * to Tap during this visit, and to LevelPackScene otherwise.
 */
using UnityEngine;

public class SettingsBackButton : MonoBehaviour {

    private PlayerPrefsManager playerPrefsManager;
    private bool startTapControls;

    private void Awake() {
        playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
    }

    private void Start() {
        // This snapshot is taken at Start, so comparing it with the value read on press detects a
        // change to Tap made on this screen.
        startTapControls = playerPrefsManager.GetString("ControlScheme") == "Tap";

        var meshButton = GetComponent<MeshButtonScript>();
        var transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
        meshButton.Activated += () => {
            var tapControls = playerPrefsManager.GetString("ControlScheme") == "Tap";

            if (tapControls && !startTapControls) {
                transition.Transit("TapControlsScene", Transition.Up);
            } else {
                transition.Transit("LevelPackScene", Transition.Up);
            }
        };
    }

}
