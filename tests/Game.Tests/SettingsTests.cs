/*
 * Checks menu-side behaviour: buffered preferences and what survives pauses and relaunches,
 * language choice, the settings buttons, progress resets and start-up helpers. Each test starts
 * from Scenes.Reset with chosen stored preferences, opens a scene and drives it with taps, holds,
 * keys and multi-finger touches, one Engine.Frame per input. The constructor makes script
 * exceptions throw for the test, and Dispose turns that back off. Relaunch destroys every object
 * and resets the plugin statics to act as a killed and restarted app.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests : System.IDisposable
{
	// A script's exception fails the test here; other test classes read them from the log. The
	// social manager's plugin handlers are static: each test, and each relaunch, starts without.
	public SettingsTests() { Engine.ThrowExceptions = true; }
	public void Dispose() { Engine.ThrowExceptions = false; }
	static void ResetPlugins() { PlayGameServices.Reset(); GameCircleSocial.Reset(); }

	static PlayerPrefsManager Prefs { get { return GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>(); } }
	static MultiLanguageProvider Languages { get { return GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>(); } }

	/// <summary>A clean start, with the preferences an earlier run left, on the settings screen.</summary>
	static void OpenSettings(params object[] storedPrefs)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		// Arguments come as key, value pairs; int values go through SetInt and any other value is
		// cast to string.
		for (int i = 0; i < storedPrefs.Length; i += 2)
			if (storedPrefs[i + 1] is int) PlayerPrefs.SetInt((string)storedPrefs[i], (int)storedPrefs[i + 1]);
			else PlayerPrefs.SetString((string)storedPrefs[i], (string)storedPrefs[i + 1]);
		Scenes.Open("SettingsScene");
		Engine.Frame();
	}

	/// <summary>The app is killed (no quit message) and started again on the given scene.</summary>
	static void Relaunch(string scene)
	{
		// Objects go without a quit message, so only what PlayerPrefs already holds survives;
		// tests that relaunch pause first to get pending values written.
		foreach (GameObject go in Engine.AllObjects) Object.DestroyImmediate(go);
		ResetPlugins();
		Scenes.Open(scene);
		Engine.Frame();
	}

	static TextMesh Label(string button) { return GameObject.Find(button + "/Text").GetComponent<TextMesh>(); }

	static Touch Finger(string button, TouchPhase phase)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(button).transform.position);
		// The touch sits on the button's screen position, projected through Camera.main, with a
		// tap count of 1.
		return new Touch { position = p, phase = phase, tapCount = 1 };
	}

	static void Tap(string button)
	{
		Input.SetTouches(Finger(button, TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(Finger(button, TouchPhase.Ended));
		Engine.Frame();
	}

	static void Press(KeyCode key)
	{
		Input.Press(key);
		Engine.Frame();
	}

	/// <summary>Holds a finger still on the button for the given time (the first frame touches down).</summary>
	static void Hold(string button, float seconds)
	{
		Input.SetTouches(Finger(button, TouchPhase.Began));
		Engine.Frame();
		// Adds stationary frames until the hold reaches the given time; the 1e-4 margin absorbs
		// float drift, e.g. 0.6 s gives the Began frame plus 35 stationary frames, 36 frames in
		// all.
		for (float t = 1f / 60f; t < seconds - 1e-4f; t += 1f / 60f)
		{
			Input.SetTouches(Finger(button, TouchPhase.Stationary));
			Engine.Frame();
		}
	}

	/// <summary>
	/// Matches by prefix, so callers may leave out the bracketed details.
	/// </summary>
	static bool Reported(string eventId) { return Debug.Logged.Any(line => line.StartsWith("Reporting " + eventId)); }

	// ---- 1. saved preferences

	[Fact]
	public void SettingsAndProgressSurviveAPauseAndANewManager()
	{
		OpenSettings();
		// The tap switches the scheme to Tap and M moves the multiplier effect from MAX to MIN;
		// neither change reaches PlayerPrefs until the pause.
		Tap("ControlSchemeButton");
		Press(KeyCode.M);
		GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().LockCodeCache.Add("pack-2");
		Prefs.SetInt("placeholderPlayed", 1);
		Assert.False(PlayerPrefs.HasKey("ControlScheme"));

		Engine.Pause(true);
		Relaunch("SettingsScene");

		Assert.Equal("TAP", Label("ControlSchemeButton").text);
		Assert.Equal("MIN", Label("MultiplierEffectButton").text);
		Assert.True(GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().LockCodeCache.Contains("pack-2"));
		Assert.Equal(1, Prefs.GetInt("placeholderPlayed"));
	}

	[Theory]
	[InlineData("SaveNow")]
	[InlineData("Pause")]
	[InlineData("Quit")]
	public void ABufferedWriteIsReadBackAtOnceAndWrittenOnSave(string save)
	{
		// Prefs answers with the new value at once, while PlayerPrefs keeps "old" until SaveNow, a
		// pause or a quit writes it.
		OpenSettings("PackPath", "old");
		Prefs.SetString("PackPath", "new");
		Assert.True(Prefs.UnsavedChanges);
		Assert.Equal("new", Prefs.GetString("PackPath"));
		Assert.Equal("old", PlayerPrefs.GetString("PackPath"));

		if (save == "SaveNow") Prefs.SaveNow();
		else if (save == "Pause") Engine.Pause(true);
		else Application.Quit();

		Assert.False(Prefs.UnsavedChanges);
		Assert.Equal("new", PlayerPrefs.GetString("PackPath"));
	}

	[Fact]
	public void DeleteDropsPendingAndSavedKeysAndDeleteAllDropsEvery()
	{
		OpenSettings("PackPath", "saved", "LanguagePreference", "English");
		Prefs.SetString("PackPath", "pending");
		Prefs.SetInt("SkipIntro", 1);
		// Delete drops the pending and the stored value alike, while the pending SkipIntro is
		// still written by the save.
		Prefs.Delete("PackPath");
		Prefs.SaveNow();
		Assert.False(Prefs.HasKey("PackPath"));
		Assert.False(PlayerPrefs.HasKey("PackPath"));
		Assert.True(PlayerPrefs.HasKey("SkipIntro"));

		Prefs.SetInt("MultiplierEffects", 1);
		// DeleteAll drops stored keys and pending ones, such as MultiplierEffects set just before.
		Prefs.DeleteAll();
		Prefs.SaveNow();
		foreach (string key in new[] { "SkipIntro", "LanguagePreference", "MultiplierEffects" })
			Assert.False(Prefs.HasKey(key) || PlayerPrefs.HasKey(key), key);
	}

	// ---- 2. languages

	[Fact]
	public void LanguageButtonCyclesStoresRelabelsAndReports()
	{
		OpenSettings();
		Assert.Equal("ENGLISH", Label("LanguageButton").text);
		Assert.Equal("SWIPE", Label("ControlSchemeButton").text);

		// L cycles ten languages from English: one press gives French, six more Korean, three more
		// English again. The report names the language in lower case, Korean switches the label to
		// the "Extra" font at size 4, and English labels return to "Simple".
		Press(KeyCode.L);
		Assert.Equal(SystemLanguage.French, Languages.ActiveLanguage);
		Assert.Equal("French", Prefs.GetString("LanguagePreference"));
		Assert.Equal("FRANÇAIS", Label("LanguageButton").text);
		Assert.Equal("?", Label("ControlSchemeButton").text); // the placeholder table has no "Swipe"
		Assert.Contains("Reporting set-language[language=french]... ", Debug.Logged);

		for (int i = 0; i < 6; i++) Press(KeyCode.L);
		Assert.Equal(SystemLanguage.Korean, Languages.ActiveLanguage);
		Assert.Equal("한국어", Label("LanguageButton").text);
		Assert.Equal(4f, Label("LanguageButton").characterSize);
		Assert.Equal("Extra", Label("LanguageButton").font.name);

		for (int i = 0; i < 3; i++) Press(KeyCode.L);
		Assert.Equal(SystemLanguage.English, Languages.ActiveLanguage);
		Assert.Equal("ENGLISH", Label("LanguageButton").text);
		Assert.Equal("SWIPE", Label("ControlSchemeButton").text);
		Assert.Equal("Simple", Label("ControlSchemeButton").font.name);
	}

	[Theory]
	[InlineData(SystemLanguage.German, null, SystemLanguage.German)]
	[InlineData(SystemLanguage.Dutch, null, SystemLanguage.English)]
	[InlineData(SystemLanguage.German, "Italian", SystemLanguage.Italian)]
	[InlineData(SystemLanguage.German, "Klingon", SystemLanguage.German)]
	public void TheStoredLanguageComesBeforeTheSystemOneThenEnglish(SystemLanguage system, string stored, SystemLanguage expected)
	{
		// A stored language that is offered wins; unknown stored text such as "Klingon" falls back
		// to the system language, and an unsupported system one such as Dutch to English. Only a
		// valid stored choice stays in PlayerPrefs.
		Scenes.Reset();
		Debug.Quiet = true;
		Application.systemLanguage = system;
		if (stored != null) PlayerPrefs.SetString("LanguagePreference", stored);
		Scenes.Open("SettingsScene");
		Engine.Frame();

		Assert.Equal(expected, Languages.ActiveLanguage);
		Assert.Equal(Languages.MultiLanguage.GetText(expected.ToString()).ToUpper(), Label("LanguageButton").text);
		Assert.Equal(stored == "Italian", PlayerPrefs.HasKey("LanguagePreference"));
	}

	// ---- 3. settings buttons

	[Fact]
	public void TapControlsChosenInSettingsAreUsedByTheNextLevel()
	{
		// The swipe diagram shows while Swipe is chosen; after choosing Tap the back key leads
		// through TapControlsScene, the next game scene adds TapInput, and the diagram is gone
		// from settings.
		OpenSettings();
		Assert.NotNull(GameObject.Find("ControlSchemeButton/SwipeControlsDiagram"));
		Tap("ControlSchemeButton");
		Assert.Equal("TAP", Label("ControlSchemeButton").text);
		Assert.Equal("Tap", Prefs.GetString("ControlScheme"));
		Assert.True(Reported("set-control-scheme[control-scheme=tap]"));

		Press(KeyCode.Escape);
		Engine.Run(1f);
		Assert.Equal("TapControlsScene", Application.loadedLevelName);

		Scenes.Open("GameScene");
		Engine.Frame();
		GameObject player = GameObject.Find("Player");
		Assert.NotNull(player.GetComponent<TapInput>());
		Assert.Null(player.GetComponent<SwipeInput>());

		Scenes.Open("SettingsScene");
		Assert.Null(GameObject.Find("ControlSchemeButton/SwipeControlsDiagram"));
	}

	[Theory]
	[InlineData("Swipe", 0, "LevelPackScene")]
	[InlineData("Tap", 2, "LevelPackScene")]
	[InlineData("Swipe", 1, "TapControlsScene")]
	public void BackShowsTheTapControlsOnlyWhenTapIsNewlyChosen(string stored, int presses, string expected)
	{
		// C toggles the scheme: from Swipe one press gives Tap, from Tap two presses return to
		// Tap. Only the Swipe-to-Tap case ends on TapControlsScene.
		OpenSettings("ControlScheme", stored);
		for (int i = 0; i < presses; i++) Press(KeyCode.C);
		Press(KeyCode.Escape);
		Engine.Run(1f);
		Assert.Equal(expected, Application.loadedLevelName);
	}

	[Fact]
	public void MultiplierEffectsCycleThroughMinMediumMax()
	{
		OpenSettings();
		// With no stored key the button shows MAX; taps cycle MIN 0, MEDIUM 1, MAX 2, storing each
		// level.
		Assert.Equal("MAX", Label("MultiplierEffectButton").text);
		Assert.False(Prefs.HasKey("MultiplierEffects"));
		foreach (var step in new[] { new { label = "MIN", level = 0 }, new { label = "MEDIUM", level = 1 }, new { label = "MAX", level = 2 } })
		{
			Tap("MultiplierEffectButton");
			Assert.Equal(step.label, Label("MultiplierEffectButton").text);
			Assert.Equal(step.level, Prefs.GetInt("MultiplierEffects"));
		}
	}

	[Fact]
	public void SkipIntroAndMetricsTogglesStoreTheirPrefsAndOptingOutStopsReports()
	{
		OpenSettings();
		Assert.Equal("OFF", Label("SkipIntroButton").text);
		Assert.Equal("ON", Label("SendPlayMetricsButton").text);

		Tap("SkipIntroButton");
		Tap("SendPlayMetricsButton");
		Assert.Equal("ON", Label("SkipIntroButton").text);
		Assert.Equal(1, Prefs.GetInt("SkipIntro"));
		Assert.Equal("OFF", Label("SendPlayMetricsButton").text);
		Assert.Equal(1, Prefs.GetInt("OptOutMetrics"));

		Press(KeyCode.I);
		Assert.Equal("OFF", Label("SkipIntroButton").text);
		Assert.Equal(0, Prefs.GetInt("SkipIntro"));

		Press(KeyCode.C);
		Press(KeyCode.L);
		Assert.False(Reported("set-control-scheme"));
		Assert.False(Reported("set-language"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ResetShowsAfterTheTutorialAndThePackLineShowsTheStoredPack(bool played)
	{
		if (played) OpenSettings("TutorialCompleted", 1, "PackPath", "Packs/First");
		else OpenSettings();
		// The reset button exists only once TutorialCompleted is stored; the pack line shows
		// PackPath or "-" without one.
		Assert.Equal(played, GameObject.Find("ResetButton") != null);
		Assert.Equal(played ? "Packs/First" : "-", GameObject.Find("SelectedPack").GetComponent<TextMesh>().text);
	}

	// ---- 4. resetting

	[Fact]
	public void HoldingResetForFiveSecondsClearsProgressAndGoesHome()
	{
		OpenSettings("TutorialCompleted", 1);
		var locks = GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>();
		locks.LockCodeCache.Add("pack-2");
		locks.SaveNow();
		GameObject.Find("MenuCameraSettings").GetComponent<MenuCameraSettings>().focusPointName = "Pack2";

		// Neither a 3 s hold nor a 4.5 s hold after a free frame clears anything; 0.6 s more right
		// after the 4.5 s hold passes five seconds and wipes the tutorial flag, the lock cache,
		// the camera focus point, reports the reset and goes home after 1 s.
		Hold("ResetButton", 3f);
		Engine.Frame();
		Hold("ResetButton", 4.5f);
		Assert.True(Prefs.HasKey("TutorialCompleted"));

		Hold("ResetButton", 0.6f);
		Assert.False(Prefs.HasKey("TutorialCompleted"));
		Assert.False(PlayerPrefs.HasKey("LockCodeCache"));
		Assert.False(locks.LockCodeCache.Contains("pack-2"));
		Assert.Equal("", GameObject.Find("MenuCameraSettings").GetComponent<MenuCameraSettings>().focusPointName);
		Assert.True(Reported("reset-progress"));
		Engine.Run(1f);
		Assert.Equal("HomeScene", Application.loadedLevelName);
	}

	/// <summary>
	/// Each frame lasts 0.1 s with three stationary touches, so the count is tenths of a second
	/// held.
	/// </summary>
	static void HoldThreeFingers(int tenthsOfASecond)
	{
		var fingers = new[] { new Touch { phase = TouchPhase.Stationary }, new Touch { phase = TouchPhase.Stationary }, new Touch { phase = TouchPhase.Stationary } };
		for (int i = 0; i < tenthsOfASecond; i++) { Input.SetTouches(fingers); Engine.Frame(0.1f); }
	}

	[Fact]
	public void ThreeFingersHeldForThirtySecondsWipeEveryPref()
	{
		OpenSettings("TutorialCompleted", 1, "PackPath", "Packs/First");
		Prefs.SetInt("SkipIntro", 1);
		// 29 s leaves the prefs; 1.1 s more reaches 30 s, wipes pending and stored keys alike and
		// plays a one-shot sound.
		HoldThreeFingers(290);
		Assert.True(Prefs.HasKey("TutorialCompleted"));

		HoldThreeFingers(11);
		foreach (string key in new[] { "TutorialCompleted", "PackPath", "SkipIntro" })
			Assert.False(Prefs.HasKey(key) || PlayerPrefs.HasKey(key), key);
		Assert.NotNull(GameObject.Find("One shot audio"));
	}

	[Fact]
	public void TheThreeFingerWipeOfTheUnlocksOutlastsAPause()
	{
		OpenSettings();
		var locks = GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>();
		locks.LockCodeCache.Add("pack-2");
		locks.SaveNow();
		// 30.1 s of three fingers; the cleared lock cache must still be empty after a pause and
		// relaunch.
		HoldThreeFingers(301);

		Engine.Pause(true);
		Relaunch("SettingsScene");
		Assert.False(GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().LockCodeCache.Contains("pack-2"));
	}

	[Fact]
	public void TheResetSceneWipesEveryPrefAndQuits()
	{
		Scenes.Reset();
		Debug.Quiet = true;
		PlayerPrefs.SetString("LockCodeCache", "cGFjaw==");
		PlayerPrefs.SetInt("TutorialCompleted", 1);
		// Opening the scene alone wipes the stored keys and quits, with no frame stepped.
		Scenes.Open("ResetPlayerPrefsScene");
		Assert.False(PlayerPrefs.HasKey("LockCodeCache"));
		Assert.False(PlayerPrefs.HasKey("TutorialCompleted"));
		Assert.True(Application.HasQuit);
	}

	// ---- 5. start-up helpers

	[Theory]
	[InlineData("Amazon KFTT", 768, 432)]
	[InlineData("Generic Android Phone", 1280, 720)]
	public void BootSetsTheFrameRateAndScalesDownAmazonScreens(string model, int width, int height)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		// The Amazon model is scaled from 1280 × 720 to 768 × 432, 0.6 on each side; other models
		// keep 1280 × 720. One frame later the SetTargetFps object is gone.
		SystemInfo.deviceModel = model;
		Scenes.Open("BootScene");
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Equal(width, Screen.width);
		Assert.Equal(height, Screen.height);
		Engine.Frame();
		Assert.Null(GameObject.Find("SetTargetFps"));
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, true)]
	[InlineData(RuntimePlatform.IPhonePlayer, false)]
	public void TheDeviceLineShowsTheModelWhereItsPlatformKeepsIt(RuntimePlatform platform, bool kept)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		// Android shows the device line with the model name; on iPhone the DeviceInfo object is
		// absent.
		Application.platform = platform;
		SystemInfo.deviceModel = "Amazon KFTT";
		Scenes.Open("SettingsScene");
		Engine.Frame();
		GameObject device = GameObject.Find("DeviceInfo");
		Assert.Equal(kept, device != null);
		if (kept) Assert.Equal("Your device: Amazon KFTT", device.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheCameraIsKeptAcrossLoadsUntilItTransitsAway()
	{
		OpenSettings();
		GameObject camera = GameObject.Find("Camera");
		Press(KeyCode.Escape);
		Engine.Run(1f);
		Assert.Equal("LevelPackScene", Application.loadedLevelName);
		// The same camera object survives the load into LevelPackScene; after TransitAway it is
		// destroyed on arrival, which Unity's overloaded == reports as null.
		Assert.Same(camera, GameObject.Find("Camera"));

		camera.GetComponent<TransitionScript>().TransitAway("TapControlsScene", Transition.Down);
		Engine.Run(1.5f);
		Assert.Equal("TapControlsScene", Application.loadedLevelName);
		Assert.True(camera == null);
	}
}
