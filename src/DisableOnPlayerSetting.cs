/*
 * Deactivates its own GameObject during Awake when the saved string under setting equals
 * disableValue; a null result never matches, so an unset setting leaves the object active.
 */
using UnityEngine;

public sealed class DisableOnPlayerSetting : MonoBehaviour {
    public string setting;
    public string disableValue;

    private void Awake() {
        var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
        var result = playerPrefsManager.GetString(setting);
        if (result != null && result == disableValue) {
            gameObject.SetActive(false);
        }
    }
}
