/*
 * Toggles the "SkipIntro" preference between 1 (On) and 0 (Off) on each press and keeps the label
 * in step. Start treats only a stored 1 as On, so a missing or other value shows Off, and the next
 * press turns it on.
 */
using UnityEngine;

public sealed class SkipIntroButton : MonoBehaviour {

    public SetTextMultiLanguage buttonText;

    private PlayerPrefsManager playerPrefsManager;

    private bool skipIntro;

    private void Awake() {
        playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();

        var meshButton = GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            if (skipIntro) {
                skipIntro = false;
                buttonText.TextId = "Off";
                playerPrefsManager.SetInt("SkipIntro", 0);
            } else {
                skipIntro = true;
                buttonText.TextId = "On";
                playerPrefsManager.SetInt("SkipIntro", 1);
            }
        };
    }

    private void Start() {
        skipIntro = playerPrefsManager.GetInt("SkipIntro") == 1;
        if (skipIntro) {
            buttonText.TextId = "On";
        } else {
            buttonText.TextId = "Off";
        }
    }
}
