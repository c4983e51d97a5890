using UnityEngine;

/// <summary>
/// The menu scenes: home with the menu camera's focus points, the level pack (scroll bar and
/// portal wheel), the unlock screen and the credits. Buttons are meshes in front of the menu
/// camera, pressed by a touch on their bounds or by their shortcut key.
/// </summary>
public static partial class Scenes
{
	// ---- the level pack: the placeholder layers under other names, hashes and lock codes

	/// <summary>
	/// Four levels: the first is open and unlocks the second and third; the second unlocks the
	/// fourth.
	/// </summary>
	public static LevelInfo[] PackLevels()
	{
		return new[]
		{
			PackLevel("pack-1", "First Light", 0, "", "pack-1-done", 100),
			PackLevel("pack-2", "Second Wind", 2, "pack-1-done", "pack-2-done", 1000),
			PackLevel("pack-3", "Third Rail", 3, "pack-1-done", "pack-3-done", 1000),
			PackLevel("pack-4", "Fourth Wall", 4, "pack-2-done", "pack-4-done", 5000),
		};
	}

	static LevelInfo PackLevel(string hash, string name, int difficulty, string requires, string provides, int threshold)
	{
		var level = new LevelInfo(
			new[] { Asset("src/Levels/Placeholder1.txt"), Asset("src/Levels/Placeholder2.txt") },
			hash, name, "Placeholder Artist", "placeholder", difficulty, requires, provides, threshold);
		level.song = Clip(name, 26f);
		level.audioPreview = Clip(name + " preview", 10f);
		level.googlePlayleaderboardId = hash + "-board";
		level.gameCenterLeaderboardId = hash + ".board";
		level.amazonLeaderboardId = hash + "_board";
		return level;
	}

	static void LevelPackObject()
	{
		Obj("LevelPack").AddComponent<LevelPackProvider>().levelPack = new LevelPack { name = "Placeholder Pack", levels = PackLevels() };
	}

	/// <summary>
	/// What every menu holds: the level pack (the social manager registers its leaderboards when
	/// built), and the kept managers, lock codes and settings.
	/// </summary>
	static void MenuManagers()
	{
		LevelPackObject();
		if (!Kept("PlayerPrefsManager")) Obj("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		Managers();
		if (!Kept("LockCodeCache")) Obj("LockCodeCache").AddComponent<LockCodeCacheManager>().startingLockCodes = new string[0];
		if (!Kept("MenuSettings")) Obj("MenuSettings").AddComponent<MenuSettingsScript>();
		if (!Kept("MenuCameraSettings")) Obj("MenuCameraSettings").AddComponent<MenuCameraSettings>().focusPointName = "HomeFocus";
		if (!Kept("LeaderboardSettings")) Obj("LeaderboardSettings").AddComponent<LeaderboardSettings>();
	}

	/// <summary>A button: a unit mesh scaled to its size, pressed by touch or by its shortcut.</summary>
	public static GameObject Button(string name, Vector3 position, Vector3 size, KeyCode shortcut, GameObject parent = null)
	{
		GameObject button = Obj(name, parent);
		button.transform.localPosition = position;
		button.transform.localScale = size;
		button.AddComponent<MeshRenderer>();
		button.AddComponent<MeshButtonScript>().shortcut = shortcut;
		return button;
	}

	static MenuCameraFocusPoint FocusPoint(string name, Vector3 position)
	{
		GameObject point = Obj(name);
		point.transform.position = position;
		return point.AddComponent<MenuCameraFocusPoint>();
	}

	// ---- home

	static void HomeScene()
	{
		MenuManagers();
		Obj("MenuMusicPlay").AddComponent<MenuMusicPlay>();
		Obj("BackShortcutQuit").AddComponent<BackShortcutQuit>();

		// The camera sits at a point's offset (12, 0, -50): the home buttons are around (12, 0, 0).
		MenuCameraFocusPoint home = FocusPoint("HomeFocus", Vector3.zero);
		MenuCameraFocusPoint settings = FocusPoint("SettingsFocus", new Vector3(0, 100, 0));
		MenuCameraFocusPoint tutorial = FocusPoint("TutorialFocus", new Vector3(100, 0, 0));
		MenuCameraFocusPoint credits = FocusPoint("CreditsFocus", new Vector3(0, -100, 0));
		MenuCameraFocusPoint about = FocusPoint("AboutFocus", new Vector3(-100, 0, 0));
		home.focusPointUp = settings.gameObject;
		home.focusPointRight = tutorial.gameObject;
		home.focusPointDown = credits.gameObject;
		home.focusPointLeft = about.gameObject;
		settings.focusPointDown = tutorial.focusPointLeft = credits.focusPointUp = about.focusPointRight = home.gameObject;
		tutorial.gameObject.AddComponent<EnterTutorialFocused>().afterFocusPoint = home;
		credits.gameObject.AddComponent<EnterSceneFocused>().scene = "CreditsScene";
		// The camera, built here or kept, falls back to the home point when the stored one is not here.
		GameObject.Find("Camera").GetComponent<MenuCameraScript>().initialFocusPoint = home.gameObject;

		Button("Play", new Vector3(12, 10, 0), new Vector3(8, 3, 1), KeyCode.Return).AddComponent<PlayActivated>();
		Button("LevelPackButton", new Vector3(12, 5, 0), new Vector3(8, 3, 1), KeyCode.E)
			.AddComponent<EnterLevelPackActivated>().levelInfo = PackLevels()[1];
		Button("CreditsButton", new Vector3(12, 0, 0), new Vector3(8, 3, 1), KeyCode.C)
			.AddComponent<EnterSceneActivated>().scene = "CreditsScene";
		Button("MenuButton", new Vector3(12, -5, 0), new Vector3(8, 3, 1), KeyCode.M).AddComponent<EnterMenuActivatedScript>();
		Button("StreamedButton", new Vector3(12, -10, 0), new Vector3(8, 3, 1), KeyCode.I).AddComponent<ChangeSceneInstantButton>();
		Button("WebsiteButton", new Vector3(0, -10, 0), new Vector3(8, 3, 1), KeyCode.U)
			.AddComponent<OpenUrlActivated>().url = "http://example.com/";
		Button("More4GamesButton", new Vector3(24, -10, 0), new Vector3(8, 3, 1), KeyCode.G).AddComponent<More4GamesActivated>();

		Button("UpButton", new Vector3(12, 20, 0), new Vector3(3, 3, 1), KeyCode.W).AddComponent<MenuCameraUpActivated>();
		Button("DownButton", new Vector3(12, -20, 0), new Vector3(3, 3, 1), KeyCode.Z).AddComponent<MenuCameraDownActivated>();
		Button("LeftButton", new Vector3(-20, 0, 0), new Vector3(3, 3, 1), KeyCode.A).AddComponent<MenuCameraLeftActivated>();
		Button("RightButton", new Vector3(40, 0, 0), new Vector3(3, 3, 1), KeyCode.D).AddComponent<MenuCameraRightActivated>();

		// A title that slides out with every transition and is carried off by the camera.
		Obj("HomeTitle").AddComponent<TransitionOut>();
	}

	// ---- level select: the scroll bar (LevelPortalGeneratorNew) and the portal wheel

	static void LevelPackScene()
	{
		MenuManagers();
		LevelSelect().AddComponent<LevelPortalGeneratorNew>().levelPortalPrefab = LevelPortalPrefab();
	}

	/// <summary>
	/// The level select without its portals: the scroll bar (LevelFocusedScript on it), the play,
	/// highscores, next and home buttons, and the way back. A generator on the returned scroll bar
	/// adds the portals.
	/// </summary>
	static GameObject LevelSelect()
	{
		var back = Obj("BackShortcut").AddComponent<BackShortcutTransition>();
		back.previousScene = "HomeScene";
		back.direction = Transition.Down;

		GameObject bar = Obj("ScrollBar");
		bar.transform.position = new Vector3(12, 0, 0);
		GameObject center = Obj("Center", bar);
		// An element the scene holds under the center before the portals are added.
		GameObject intro = Obj("PackIntro", center);
		Obj("Plane", intro).AddComponent<MeshRenderer>().transform.localScale = new Vector3(20, 15, 1);
		GameObject area = Button("ScrollArea", new Vector3(0, 0, 2), new Vector3(400, 20, 1), KeyCode.None, bar);
		area.GetComponent<MeshButtonScript>().disableWhenMoving = false;
		var scroll = bar.AddComponent<ScrollBarScript>();
		scroll.center = center;
		scroll.scrollArea = area;
		scroll.spacing = 30;
		bar.AddComponent<LevelFocusedScript>();

		var next = Button("NextButton", new Vector3(40, -15, 0), new Vector3(4, 3, 1), KeyCode.RightArrow).AddComponent<ScrollCycleActivated>();
		next.scrollBar = scroll;
		next.scrollTime = 0.2f;

		GameObject play = Button("PlayButton", new Vector3(12, -15, 0), new Vector3(6, 3, 1), KeyCode.Return);
		play.AddComponent<PlayButton>();
		Slider(play, new Vector3(0, -10, 0));
		GameObject highscores = Obj("HighscoresButton");
		highscores.transform.position = new Vector3(24, -15, 0);
		Slider(highscores, new Vector3(0, -10, 0));
		GameObject box = Button("ButtonBox", Vector3.zero, new Vector3(6, 3, 1), KeyCode.None, highscores);
		box.AddComponent<SetLeaderboardSettingsActivated>();
		var board = box.AddComponent<TransitionActivated>();
		board.scene = "HighscoreScene";
		board.direction = Transition.Down;
		// The focused level's king in place of the button's text.
		var king = highscores.AddComponent<HighscoreButton>();
		king.levelInfo = PackLevels()[0];
		king.scrollBar = scroll;
		king.buttonText = Obj("ButtonText", highscores).AddComponent<TextMesh>();
		king.kingText = Obj("KingText", highscores).AddComponent<TextMesh>();
		king.kingIcon = Obj("KingIcon", highscores);

		// Home by replacing the kept camera: the new one opens the menu at the stored focus point.
		var home = Button("HomeButton", new Vector3(-10, -15, 0), new Vector3(4, 3, 1), KeyCode.H).AddComponent<TransitionButtonActivatorScript>();
		home.scene = "HomeScene";
		home.direction = Transition.Down;
		home.away = true;

		// Decoration that slides away at a transition's start, slides in with the scene, or is let
		// go of when the camera is replaced.
		Obj("PackTitle").AddComponent<TransitionMoveOut>();
		Obj("PackHeader").AddComponent<TransitionIn>();
		Obj("PackBackground", bar).AddComponent<DetatchOnTransitionAway>();
		return bar;
	}

	/// <summary>Slides in from offset (placed at its end) when activated.</summary>
	static SliderScript Slider(GameObject go, Vector3 offset)
	{
		var slider = go.AddComponent<SliderScript>();
		slider.optionalTarget = offset;
		slider.targetIsStart = true;
		slider.startOnAwake = false;
		slider.time = 0.3f;
		return slider;
	}

	static GameObject LevelPortalPrefab()
	{
		GameObject portal = Prefab("LevelPortal");
		portal.AddComponent<LevelPortal>();
		Prefab("Plane", portal).AddComponent<MeshRenderer>().transform.localScale = new Vector3(20, 15, 1);
		Prefab("AudioPreview", portal).AddComponent<AudioSource>().playOnAwake = false;
		Prefab("TitleText", portal).AddComponent<TextMesh>();
		Prefab("ArtistText", portal).AddComponent<TextMesh>();
		GameObject difficulty = Prefab("DifficultyText", portal);
		difficulty.AddComponent<TextMesh>();
		difficulty.AddComponent<MeshRenderer>();
		difficulty.AddComponent<SwitchActiveByLockCode>();
		var language = difficulty.AddComponent<SetTextMultiLanguage>();
		language.fontSimpleCharset = language.fontFullCharset = language.fontExtraCharset = new Font();
		language.materialSimpleCharset = Material("TextSimple");
		language.materialFullCharset = Material("TextFull");
		language.materialExtraCharset = Material("TextExtra");
		difficulty.AddComponent<TextColorScript>();
		difficulty.AddComponent<GlowPulseScript>();
		difficulty.AddComponent<TextShakeScript>().enabled = false;
		GameObject padlock = Prefab("Lock", portal);
		padlock.AddComponent<MeshRenderer>();
		padlock.AddComponent<SwitchActiveByLockCode>().enabledLocked = true;
		Prefab("InstructionsText", portal).AddComponent<TextMesh>();
		Prefab("NewLevelIcon", portal).AddComponent<NewLevelIcon>();
		return portal;
	}

	/// <summary>The level pack as a vertical wheel of portals.</summary>
	static void PortalWheelScene()
	{
		MenuManagers();
		// The portals play their previews over the paused menu music.
		Obj("MenuMusicPause").AddComponent<MenuMusicPause>();

		GameObject wheel = Button("PortalWheel", new Vector3(12, 0, 0), new Vector3(10, 20, 1), KeyCode.None);
		wheel.GetComponent<MeshButtonScript>().disableWhenMoving = false;
		wheel.AddComponent<LevelPortal>();
		var script = wheel.AddComponent<PortalWheelScript>();
		script.wheelCenter = Obj("WheelCenter");
		script.levelPortalNew = WheelPortalPrefab();

		GameObject play = Button("PlayButton", new Vector3(24, 0, 0), new Vector3(6, 3, 1), KeyCode.Return);
		play.AddComponent<PlayButton>();
		Slider(play, new Vector3(10, 0, 0));
		script.playButton = play;
		GameObject lockPanel = Obj("LockPanel");
		Slider(lockPanel, new Vector3(10, 0, 0));
		script.lockSlideIn = lockPanel;
		script.lockTextObject = Obj("LockText", lockPanel);
		script.lockTextObject.AddComponent<TextMesh>();
		GameObject topScores = Obj("TopScores");
		Slider(topScores, new Vector3(10, 0, 0));
		var scores = topScores.AddComponent<TopScoresScript>();
		scores.score1 = Obj("Score1", topScores);
		scores.score2 = Obj("Score2", topScores);
		scores.score3 = Obj("Score3", topScores);
		foreach (GameObject score in new[] { scores.score1, scores.score2, scores.score3 }) score.AddComponent<TextMesh>();
		script.topscores = topScores;
	}

	static GameObject WheelPortalPrefab()
	{
		GameObject portal = Prefab("WheelPortal");
		portal.AddComponent<MeshRenderer>();
		var script = portal.AddComponent<LevelPortalScript>();
		script.songTitle = Prefab("SongTitle", portal);
		script.songTitle.AddComponent<TextMesh>();
		script.songArtist = Prefab("SongArtist", portal);
		script.songArtist.AddComponent<TextMesh>();
		script.songArtist.AddComponent<TextTyperScript>();
		script.logo = Prefab("Logo", portal);
		script.lockObject = Prefab("Lock", portal);
		script.lockObject.AddComponent<SwitchActiveByLockCode>().enabledLocked = true;
		script.preview = Prefab("Preview", portal);
		script.preview.AddComponent<AudioSource>().playOnAwake = false;
		return portal;
	}

	// ---- unlocking

	/// <summary>What StatisticsContinueActivated needs on the results screen.</summary>
	static void StatisticsContinue()
	{
		MenuManagers();
		Button("ContinueButton", new Vector3(8, -5, 0), new Vector3(8, 3, 1), KeyCode.Return).AddComponent<StatisticsContinueActivated>();
	}

	static void LevelUnlockScene()
	{
		MenuManagers();

		GameObject unlocker = Button("Unlocker", new Vector3(12, 0, 0), new Vector3(40, 30, 1), KeyCode.Space);
		unlocker.AddComponent<AudioSource>().playOnAwake = false;
		var script = unlocker.AddComponent<Unlocker>();
		script.unlockSound = Clip("Unlock", 1f);
		script.skipSound = Clip("Skip", 0.5f);
		script.particles = Obj("UnlockParticles").AddComponent<ParticleSystem>();
		script.padlock = Obj("Padlock");
		script.padlock.AddComponent<WarpScript>().startOpen = true;
		script.message = Obj("UnlockMessage");
		script.message.AddComponent<TextMesh>();
		var messageWarp = script.message.AddComponent<WarpScript>();
		messageWarp.openOnAwake = false;
		GameObject next = Button("ContinueButton", new Vector3(12, -20, -1), new Vector3(8, 3, 1), KeyCode.Return);
		var transit = next.AddComponent<TransitionActivated>();
		transit.scene = "LevelPackScene";
		transit.direction = Transition.Down;
		next.SetActive(false);
		script.continueButton = next;
	}

	// ---- credits

	static void CreditsScene()
	{
		MenuManagers();
		Obj("MenuMusicStop").AddComponent<MenuMusicStop>();
		var credits = Obj("Credits").AddComponent<Credits>();
		credits.speed = 100f;
		credits.limit = 200f;
		var back = Obj("BackShortcut").AddComponent<BackShortcutEnterScene>();
		back.previousScene = "HomeScene";
	}
}
