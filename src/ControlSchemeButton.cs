/*
 * Cycles the saved control scheme between Swipe and Tap each time the attached mesh button is
 * activated. Awake wires the press handler, and Start loads the saved "ControlScheme" string into
 * the field and the label, so the first press flips whatever Start loaded. Every change is saved
 * and reported unless metrics are opted out.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class ControlSchemeButton : MonoBehaviour {

    public SetTextMultiLanguage buttonText;

    private PlayerPrefsManager playerPrefsManager;

    private ControlScheme controlScheme;

    private void Awake() {
        playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();

        var meshButton = GetComponent<MeshButtonScript>();
        // The label TextId and the saved string both use the enum member names, so Start's switch
        // can read back exactly what this handler writes.
        meshButton.Activated += () => {
            switch (controlScheme) {
                case ControlScheme.Swipe:
                    controlScheme = ControlScheme.Tap;
                    buttonText.TextId = "Tap";
                    playerPrefsManager.SetString("ControlScheme", "Tap");
                break;

                case ControlScheme.Tap:
                    controlScheme = ControlScheme.Swipe;
                    buttonText.TextId = "Swipe";
                    playerPrefsManager.SetString("ControlScheme", "Swipe");
                break;
            }

            // Reports only while OptOutMetrics reads 0; the property is the new scheme in lower
            // case, e.g. Tap is sent as "tap".
            if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                var properties = new Dictionary<string, string>();
                properties.Add("control-scheme", controlScheme.ToString().ToLower());
                kissmetricsManager.Report("set-control-scheme", properties);
            }
        };
    }

    private void Start() {
        switch (playerPrefsManager.GetString("ControlScheme")) {
            // An unset or unrecognised saved value falls through to Swipe, which makes Swipe the
            // default scheme.
            default:
            case "Swipe":
                controlScheme = ControlScheme.Swipe;
                buttonText.TextId = "Swipe";
            break;

            case "Tap":
                controlScheme = ControlScheme.Tap;
                buttonText.TextId = "Tap";
            break;
        }
    }

    private enum ControlScheme {
        Swipe, Tap
    }
}
