/*
 * Keeps one MultiLanguage per supported language on a persistent object and tracks which one is
 * active. Awake loads ten languages from their text assets, each with its charset group. It then
 * picks the system language if loaded, else English. A stored LanguagePreference overrides both
 * when it names a SystemLanguage value. Changing ActiveLanguage raises ActiveLanguageChanged,
 * which text components handle by redrawing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class MultiLanguageProvider : MonoBehaviour
{
	// Variables
	public TextAsset englishLanguageTextAsset;
	public TextAsset frenchLanguageTextAsset;
	public TextAsset germanLanguageTextAsset;
	public TextAsset spanishLanguageTextAsset;
	public TextAsset norwegianLanguageTextAsset;
	public TextAsset italianLanguageTextAsset;
	public TextAsset russianLanguageTextAsset;
	public TextAsset koreanLanguageTextAsset;
	public TextAsset chineseLanguageTextAsset;
	public TextAsset chineseSimplifiedLanguageTextAsset;
	public TextAsset japaneseLanguageTextAsset;

	private readonly IDictionary<SystemLanguage, MultiLanguage> languages;
	private SystemLanguage activeLanguage;

	// Events handling
	public event Action<SystemLanguage> ActiveLanguageChanged;

	// Constructor
	public MultiLanguageProvider()
	{
		languages = new Dictionary<SystemLanguage, MultiLanguage>();
	}

	// Getters / Setters
	public SystemLanguage ActiveLanguage
	{
		get { return activeLanguage; }
		set
		{
			if (activeLanguage != value)
			{
				activeLanguage = value;

				// An unsupported language is still accepted and only logged. Reading MultiLanguage
				// afterwards indexes the dictionary directly and throws KeyNotFoundException.
				if (!SupportedLanguages.Contains(activeLanguage))
				{
					Debug.LogWarning(activeLanguage + " is not a supported language. ");
				}

				// The empty handler that keeps this event non-null is added at the end of Awake,
				// so the setter must not run before Awake.
				ActiveLanguageChanged(activeLanguage);
			}
		}
	}

	public ICollection<SystemLanguage> SupportedLanguages
	{
		get { return languages.Keys; }
	}
	
	public MultiLanguage MultiLanguage
	{
		get { return languages[activeLanguage]; }
	}

	// Methods
	private void Awake()
	{
		// Setting name renames the GameObject, which is how other components find it with
		// GameObject.Find. DontDestroyOnLoad keeps it and its texts across scene loads.
		name = "MultiLanguageProvider";
		DontDestroyOnLoad(gameObject);

		languages.Add(SystemLanguage.English, new MultiLanguage(MultiLanguage.Charset.Normal, englishLanguageTextAsset.text));
		languages.Add(SystemLanguage.French, new MultiLanguage(MultiLanguage.Charset.Normal, frenchLanguageTextAsset.text));
		languages.Add(SystemLanguage.German, new MultiLanguage(MultiLanguage.Charset.Normal, germanLanguageTextAsset.text));
		languages.Add(SystemLanguage.Spanish, new MultiLanguage(MultiLanguage.Charset.Normal, spanishLanguageTextAsset.text));
		languages.Add(SystemLanguage.Norwegian, new MultiLanguage(MultiLanguage.Charset.Normal, norwegianLanguageTextAsset.text));
		languages.Add(SystemLanguage.Italian, new MultiLanguage(MultiLanguage.Charset.Normal, italianLanguageTextAsset.text));
		languages.Add(SystemLanguage.Russian, new MultiLanguage(MultiLanguage.Charset.Full, russianLanguageTextAsset.text));
		languages.Add(SystemLanguage.Korean, new MultiLanguage(MultiLanguage.Charset.Extra, koreanLanguageTextAsset.text));
		languages.Add(SystemLanguage.Chinese, new MultiLanguage(MultiLanguage.Charset.Extra, chineseLanguageTextAsset.text));
		languages.Add(SystemLanguage.Japanese, new MultiLanguage(MultiLanguage.Charset.Extra, japaneseLanguageTextAsset.text));

		// A GameObject named PlayerPrefsManager must exist when this runs.
		var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		if (languages.ContainsKey(Application.systemLanguage))
		{
			// The field is set directly, bypassing the setter, so no change event fires during
			// startup.
			activeLanguage = Application.systemLanguage;
		}
		else
		{
			activeLanguage = SystemLanguage.English;
		}
		if (playerPrefsManager.HasKey("LanguagePreference"))
		{
			string languagePreferenceString = playerPrefsManager.GetString("LanguagePreference");
			// A preference that names no SystemLanguage value is deleted, so it is not tried
			// again.
			if (Enum.IsDefined(typeof(SystemLanguage), languagePreferenceString))
			{
				activeLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), languagePreferenceString, true);
			}
			else
			{
				playerPrefsManager.Delete("LanguagePreference");
			}
		}

		ActiveLanguageChanged += activeLanguageSnapshot => { };
	}
}
