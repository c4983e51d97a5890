/*
 * Cycles the active language through the provider's supported languages on each press. The choice
 * is saved under "LanguagePreference" as the language's enum name, and that name is also the
 * label's TextId. Each change is reported unless metrics are opted out.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class LanguageButton : MonoBehaviour {

    public SetTextMultiLanguage buttonText;

    private IList<SystemLanguage> languages;
    private int currentIndex;

    private void Awake() {
        var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
        var multiLanguageProvider = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>();
        var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();

        // A copy of the supported list is taken and the active language located in it; if the
        // language is absent, IndexOf gives -1 and the first press selects index 0.
        languages = new List<SystemLanguage>(multiLanguageProvider.SupportedLanguages);
        currentIndex = languages.IndexOf(multiLanguageProvider.ActiveLanguage);
        buttonText.TextId = multiLanguageProvider.ActiveLanguage.ToString();

        var meshButton = GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            currentIndex++;
            // Wraps around: with three languages, index 2 advances to 3, which equals Count, so it
            // becomes 0.
            if (currentIndex == languages.Count) {
                currentIndex = 0;
            }
            multiLanguageProvider.ActiveLanguage = languages[currentIndex];
            playerPrefsManager.SetString("LanguagePreference", multiLanguageProvider.ActiveLanguage.ToString());
            buttonText.TextId = multiLanguageProvider.ActiveLanguage.ToString();

            if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                var properties = new Dictionary<string, string>();
                properties.Add("language", multiLanguageProvider.ActiveLanguage.ToString().ToLower());
                kissmetricsManager.Report("set-language", properties);
            }
        };
    }
}
