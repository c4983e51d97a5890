using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The settings screen: a column of buttons (each pressed by a touch on its mesh or its
	/// shortcut key) with their labels, the reset button shown once the tutorial is done, and the
	/// device line; the kept managers the buttons find.
	/// </summary>
	static void SettingsScene()
	{
		if (!Kept("PlayerPrefsManager")) Obj("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		Managers();
		if (!Kept("MenuCameraSettings")) Obj("MenuCameraSettings").AddComponent<MenuCameraSettings>().focusPointName = "HomeFocus";
		if (!Kept("LockCodeCache")) Obj("LockCodeCache").AddComponent<LockCodeCacheManager>().startingLockCodes = new string[0];

		SettingsButton("LanguageButton", 4f, KeyCode.L).AddComponent<LanguageButton>().buttonText = Label("LanguageButton", "English");
		SettingsButton("ControlSchemeButton", 2.5f, KeyCode.C).AddComponent<ControlSchemeButton>().buttonText = Label("ControlSchemeButton", "Swipe");
		var swipeDiagram = Obj("SwipeControlsDiagram", GameObject.Find("ControlSchemeButton")).AddComponent<DisableOnPlayerSetting>();
		swipeDiagram.setting = "ControlScheme";
		swipeDiagram.disableValue = "Tap";
		SettingsButton("MultiplierEffectButton", 1f, KeyCode.M).AddComponent<MultiplierEffectButton>().buttonText = Label("MultiplierEffectButton", "Max");
		SettingsButton("SkipIntroButton", -0.5f, KeyCode.I).AddComponent<SkipIntroButton>().buttonText = Label("SkipIntroButton", "Off");
		SettingsButton("SendPlayMetricsButton", -2f, KeyCode.S).AddComponent<SendPlayMetricsButton>().buttonText = Label("SendPlayMetricsButton", "On");
		GameObject reset = SettingsButton("ResetButton", -3.5f, KeyCode.None);
		reset.AddComponent<ResetButton>();
		reset.AddComponent<SwitchActiveByFirstRun>();
		SettingsButton("BackButton", -5f, KeyCode.Escape).AddComponent<SettingsBackButton>();

		GameObject device = Obj("DeviceInfo");
		device.AddComponent<TextMesh>();
		device.AddComponent<DeviceInfoText>();
		var platforms = device.AddComponent<PlatformSpecific>();
		platforms.ios = platforms.iosEditor = platforms.wp8 = false;
		GameObject pack = Obj("SelectedPack");
		pack.AddComponent<TextMesh>().text = "-";
		pack.AddComponent<TextFromPlayerPref>().playerPrefKey = "PackPath";
		Obj("PlayerPrefsResetShortcut").AddComponent<PlayerPrefsResetShortcutScript>().resetSound = Clip("Reset", 0.5f);
	}

	/// <summary>Shown once Tap is newly chosen: the animated diagram and the button on to the level pack.</summary>
	static void TapControlsScene()
	{
		Managers();
		GameObject diagram = Obj("TapControlsDiagram");
		diagram.AddComponent<MeshRenderer>().material = Material("TapControlsDiagram");
		diagram.AddComponent<DiagramAnimatedScript>();
		var next = SettingsButton("ContinueButton", -4f, KeyCode.Return).AddComponent<TransitionActivated>();
		next.scene = "LevelPackScene";
		next.direction = Transition.Up;
	}

	/// <summary>A scene built only to wipe the preferences: it quits at once.</summary>
	static void ResetPlayerPrefsScene()
	{
		Obj("ResetPlayerPrefs").AddComponent<ResetPlayerPrefs>();
	}

	/// <summary>A button: a unit mesh in front of the camera at the given height.</summary>
	static GameObject SettingsButton(string name, float y, KeyCode shortcut)
	{
		GameObject button = Obj(name);
		button.transform.position = new Vector3(0, y, 0);
		button.AddComponent<MeshRenderer>();
		button.AddComponent<MeshButtonScript>().shortcut = shortcut;
		return button;
	}

	/// <summary>A button's label, in the active language's text and font.</summary>
	static SetTextMultiLanguage Label(string button, string textId)
	{
		GameObject label = Obj("Text", GameObject.Find(button));
		label.AddComponent<TextMesh>();
		label.AddComponent<MeshRenderer>();
		var text = label.AddComponent<SetTextMultiLanguage>();
		text.textId = textId;
		text.fontSimpleCharset = new Font { name = "Simple" };
		text.fontFullCharset = new Font { name = "Full" };
		text.fontExtraCharset = new Font { name = "Extra" };
		text.materialSimpleCharset = Material("Simple");
		text.materialFullCharset = Material("Full");
		text.materialExtraCharset = Material("Extra");
		return text;
	}
}
