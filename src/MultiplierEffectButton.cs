/*
 * Lets the player cycle the multiplier effects level through 0 (Min), 1 (Medium) and 2 (Max),
 * saving it as an int under "MultiplierEffects". Start loads the saved level, using 2 when the key
 * is missing, and sets the matching label. Each press advances the level, saves it and reports it
 * unless metrics are opted out.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class MultiplierEffectButton : MonoBehaviour {

    public SetTextMultiLanguage buttonText;

    private PlayerPrefsManager playerPrefsManager;

    private int multiplierEffectsLevel;

    private void Awake() {
        playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();

        var meshButton = GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            // Advances 0 to 1 to 2 and back to 0; any other value in the field also goes to 0.
            switch (multiplierEffectsLevel) {
                case 0:
                    multiplierEffectsLevel = 1;
                    buttonText.TextId = "Medium";
                    playerPrefsManager.SetInt("MultiplierEffects", multiplierEffectsLevel);
                    break;

                case 1:
                    multiplierEffectsLevel = 2;
                    buttonText.TextId = "Max";
                    playerPrefsManager.SetInt("MultiplierEffects", multiplierEffectsLevel);
                    break;

                default:
                case 2:
                    multiplierEffectsLevel = 0;
                    buttonText.TextId = "Min";
                    playerPrefsManager.SetInt("MultiplierEffects", multiplierEffectsLevel);
                    break;
            }

            if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                var properties = new Dictionary<string, string>();
                // The property value is the level number as text, e.g. "2".
                properties.Add("multiplier-effects-level", multiplierEffectsLevel.ToString());
                kissmetricsManager.Report("set-multiplier-effects", properties);
            }
        };
    }

    private void Start() {
        multiplierEffectsLevel = 2;

        if (playerPrefsManager.HasKey("MultiplierEffects")) {
            multiplierEffectsLevel = playerPrefsManager.GetInt("MultiplierEffects");
        }

        // A stored value outside 0 to 2 shows Max but keeps its raw value in the field, so the
        // next press moves it to Min.
        switch (multiplierEffectsLevel) {
            case 0:
                buttonText.TextId = "Min";
                break;

            case 1:
                buttonText.TextId = "Medium";
                break;

            default:
            case 2:
                buttonText.TextId = "Max";
                break;
        }
    }
}
