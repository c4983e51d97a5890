/*
 * Toggles play metrics on and off and stores the inverted choice as "OptOutMetrics": 1 means off
 * and 0 means on. Start shows On only when the stored value is 0, the same test other scripts use
 * before reporting.
 */
using UnityEngine;

public sealed class SendPlayMetricsButton : MonoBehaviour {

    public SetTextMultiLanguage buttonText;

    private PlayerPrefsManager playerPrefsManager;

    private bool sendMetrics;

    private void Awake() {
        playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();

        var meshButton = GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            if (sendMetrics) {
                sendMetrics = false;
                buttonText.TextId = "Off";
                playerPrefsManager.SetInt("OptOutMetrics", 1);
            } else {
                sendMetrics = true;
                buttonText.TextId = "On";
                playerPrefsManager.SetInt("OptOutMetrics", 0);
            }
        };
    }

    private void Start() {
        sendMetrics = playerPrefsManager.GetInt("OptOutMetrics") == 0;
        if (sendMetrics) {
            buttonText.TextId = "On";
        } else {
            buttonText.TextId = "Off";
        }
    }
}
