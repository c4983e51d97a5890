/*
 * Exercises the menu scenes through simulated input: touches projected from world positions, key
 * presses, and a mouse position for the wheel, each followed by engine frames. The tests cover the
 * home screen, both level selectors, unlocking through the statistics flow, the menu camera's
 * focus points, scene transitions, menu music, and a few panel and text effects. Every test starts
 * from a reset, and most finish by asserting that nothing logged an exception.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Open(string scene)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		Scenes.Open(scene);
		Engine.Frame();
	}

	/// <summary>
	/// Projects a world point through the scene camera and drops the depth, giving the pixel
	/// position a touch needs.
	/// </summary>
	static Vector2 Screen(Vector3 world)
	{
		Vector3 p = GameObject.Find("Camera").camera.WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	static void Touch(Vector3 world, TouchPhase phase)
	{
		// Replaces the touch list with this single touch and runs a frame so scripts see it in
		// that phase.
		Input.SetTouches(new Touch { position = Screen(world), phase = phase });
		Engine.Frame();
	}

	/// A finger put down on the object's mesh and lifted there.
	static void Tap(string name)
	{
		Vector3 at = GameObject.Find(name).transform.position;
		Touch(at, TouchPhase.Began);
		Touch(at, TouchPhase.Ended);
	}

	/// A finger dragged slowly from one world point to another, held still, then lifted.
	static void Drag(Vector3 from, Vector3 to)
	{
		Touch(from, TouchPhase.Began);
		// Twenty equal steps, each a twentieth of the way, then three frames held still before the
		// lift.
		for (int i = 1; i <= 20; i++) Touch(Vector3.Lerp(from, to, i / 20f), TouchPhase.Moved);
		for (int i = 0; i < 3; i++) Touch(to, TouchPhase.Stationary);
		Touch(to, TouchPhase.Ended);
	}

	static void Press(KeyCode key)
	{
		Input.Press(key);
		Engine.Frame();
	}

	static void RunUntilLoaded(string scene, float seconds = 3f)
	{
		// The limit counts 60 frames per second, so the default waits at most 180 frames; the
		// assert comes after the extra run, so a load that never happened fails here.
		for (int i = 0; i < seconds * 60 && Application.loadedLevelName != scene; i++) Engine.Frame();
		// The scene slides in before its buttons take presses.
		Engine.Run(0.6f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	static void NoExceptions()
	{
		// Fails with every logged exception line joined into the message.
		string[] thrown = Debug.Logged.Where(line => line.StartsWith("Exception")).ToArray();
		Assert.True(thrown.Length == 0, string.Join("\n", thrown));
	}

	static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }

	static LockCodeCache LockCodes { get { return Get<LockCodeCacheManager>("LockCodeCache").LockCodeCache; } }

	// ---- 1. home

	[Fact]
	public void HomePlayGoesToTheLevelPackWhenSignedInElseToAuthenticate()
	{
		Open("HomeScene");
		Tap("Play");
		// Without sign-in, Play leads to authentication; once authenticated, the same tap reaches
		// the level pack.
		RunUntilLoaded("AuthenticateScene");

		Open("HomeScene");
		PlayGameServices.authenticate();
		Tap("Play");
		RunUntilLoaded("LevelPackScene");
		NoExceptions();
	}

	[Theory]
	[InlineData(KeyCode.C, "CreditsScene")]
	[InlineData(KeyCode.M, "LevelPackScene")]
	[InlineData(KeyCode.I, "StreamedLevelPackScene")]
	public void HomeButtonsEnterTheirScenes(KeyCode shortcut, string scene)
	{
		Open("HomeScene");
		Press(shortcut);
		RunUntilLoaded(scene);
		NoExceptions();
	}

	[Fact]
	public void EnterLevelPackFocusesTheButtonsLevel()
	{
		Open("HomeScene");
		Press(KeyCode.E);
		RunUntilLoaded("LevelPackScene");
		Engine.Run(1f);
		// E enters the level pack focused on pack-2 and stores that portal as the camera's focus
		// point.
		Assert.Equal("pack-2", Get<LevelFocusedScript>("ScrollBar").LevelInfo.Hash);
		Assert.Equal("LevelPortal_pack-2", Get<MenuCameraSettings>("MenuCameraSettings").focusPointName);
	}

	[Fact]
	public void HomeLinksOpenTheirAddressesExceptMoreGamesOnAmazon()
	{
		Open("HomeScene");
		Press(KeyCode.U);
		Press(KeyCode.G);
		// U and G open their addresses in press order.
		Assert.Equal(new[] { "http://example.com/", "http://play.google.com/store/apps/developer?id=Example+Studio" }, Application.OpenedUrls);

		Scenes.Reset();
		// With this device model the home scene builds no more-games button; the model is set back
		// afterwards so later tests see the usual device.
		SystemInfo.deviceModel = "Amazon KFTT";
		Scenes.Open("HomeScene");
		Assert.Null(GameObject.Find("More4GamesButton"));
		SystemInfo.deviceModel = "Generic Android Phone";
	}

	[Fact]
	public void BackQuitsFromHomeAndGoesBackElsewhere()
	{
		Open("HomeScene");
		Press(KeyCode.Escape);
		// Escape on the home scene quits; on the other scenes it returns home.
		Assert.True(Application.HasQuit);

		Open("LevelPackScene");
		Press(KeyCode.Escape);
		RunUntilLoaded("HomeScene");

		Open("CreditsScene");
		Press(KeyCode.Escape);
		RunUntilLoaded("HomeScene");
	}

	// ---- 2. level select with the scroll bar

	static GameObject Portal(string hash) { return GameObject.Find("LevelPortal_" + hash); }

	[Fact]
	public void LevelPackBuildsAPortalPerLevelAfterTheScenesOwnElement()
	{
		Open("LevelPackScene");
		ScrollBarScript bar = Get<ScrollBarScript>("ScrollBar");
		// The scroll bar lists the scene's own intro element first, then one portal per level in
		// pack order.
		Assert.Equal(new[] { "PackIntro", "LevelPortal_pack-1", "LevelPortal_pack-2", "LevelPortal_pack-3", "LevelPortal_pack-4" },
			bar.Elements.Select(e => e.name));
		GameObject second = Portal("pack-2");
		Assert.Equal("\"Second Wind\"", second.FindInChildren("TitleText").GetComponent<TextMesh>().text);
		Assert.Equal("Placeholder Artist", second.FindInChildren("ArtistText").GetComponent<TextMesh>().text);
		Assert.True(second.FindInChildren("Lock").activeSelf);
		Assert.False(second.FindInChildren("DifficultyText").activeSelf);
		// The locked second level shows its unlock instructions exactly as laid out, line breaks
		// and trailing space included.
		Assert.Equal("To unlock, score \n100 on \"First \nLight\" ", second.FindInChildren("InstructionsText").GetComponent<TextMesh>().text);
		GameObject first = Portal("pack-1");
		// The difficulty text is filled in even while it is inactive on the locked portal.
		Assert.Equal("MEDIUM", second.FindInChildren("DifficultyText").GetComponent<TextMesh>().text);
		Assert.Equal("VERY EASY", first.FindInChildren("DifficultyText").GetComponent<TextMesh>().text);
		Assert.False(first.FindInChildren("Lock").activeSelf);
		// Only the unlocked first level carries the new-level icon.
		Assert.True(first.FindInChildren("NewLevelIcon").activeSelf);
		Assert.False(second.FindInChildren("NewLevelIcon").activeSelf);
		NoExceptions();
	}

	[Fact]
	public void ScrollBarFocusesBySwipeTapAndKey()
	{
		Open("LevelPackScene");
		var focused = Get<LevelFocusedScript>("ScrollBar");
		// Nothing is focused until the player acts.
		Assert.Null(focused.LevelInfo);

		Vector3 bar = GameObject.Find("ScrollBar").transform.position;
		// Dragging the bar 30 units left settles focus on the first level within two seconds.
		Drag(bar, bar + Vector3.left * 30);
		Engine.Run(2f);
		Assert.Equal("pack-1", focused.LevelInfo.Hash);

		Tap("LevelPortal_pack-3/Plane");
		Engine.Run(1f);
		Assert.Equal("pack-3", focused.LevelInfo.Hash);

		Press(KeyCode.RightArrow);
		Engine.Run(1f);
		Assert.Equal("pack-4", focused.LevelInfo.Hash);
		NoExceptions();
	}

	[Fact]
	public void PlayStartsAnUnlockedLevelAndRefusesALockedOne()
	{
		Open("LevelPackScene");
		var bar = Get<ScrollBarScript>("ScrollBar");
		GameObject play = GameObject.Find("PlayButton");
		// The play button's shown position is ten units above where it sits when the scene opens.
		Vector3 shown = play.transform.position + Vector3.up * 10;

		bar.Focus(Portal("pack-2"));
		Engine.Run(1f);
		// A locked level keeps the play button away from its shown position, and Return then
		// leaves the scene loaded.
		Assert.NotEqual(shown, play.transform.position);
		Press(KeyCode.Return);
		Engine.Run(1f);
		Assert.Equal("LevelPackScene", Application.loadedLevelName);

		bar.Focus(Portal("pack-1"));
		Engine.Run(1f);
		Assert.Equal(shown, play.transform.position);
		Press(KeyCode.Return);
		// On an unlocked level, Return loads the game scene with that level.
		RunUntilLoaded("GameScene");
		Assert.Equal("pack-1", Get<GameScript>("Game").levelInfo.Hash);
		NoExceptions();
	}

	// ---- 3. level select with the portal wheel

	/// The wheel reads the pointer's height while a finger holds it.
	static void WheelDrag(float pixels, int frames)
	{
		Vector3 at = GameObject.Find("PortalWheel").transform.position;
		Vector2 p = Screen(at);
		Input.mousePosition = new Vector3(p.x, p.y, 0);
		Touch(at, TouchPhase.Began);
		for (int i = 1; i <= frames; i++)
		{
			// Each moved frame raises the pointer by pixels / frames: 360 over 30 frames is 12
			// pixels a frame.
			Input.mousePosition = new Vector3(p.x, p.y + pixels * i / frames, 0);
			Touch(at, TouchPhase.Moved);
		}
		Touch(at, TouchPhase.Ended);
		Engine.Run(1f);
	}

	[Fact]
	public void WheelDragsFlingsAndSnapsToTheFocusedLevel()
	{
		Open("PortalWheelScene");
		Engine.Run(1f);
		var focused = Get<LevelPortal>("PortalWheel");
		GameObject play = GameObject.Find("PlayButton"), lockPanel = GameObject.Find("LockPanel");
		// Each panel shows at its place in the scene and hides 10 units to the right.
		Vector3 playShown = new Vector3(24, 0, 0), lockShown = Vector3.zero;
		Assert.Equal("pack-1", focused.levelInfo.Hash);
		Assert.Equal(playShown, play.transform.position);

		// A slow drag of two slots lands on the third level, locked behind the first.
		WheelDrag(360, 30);
		Assert.Equal("pack-3", focused.levelInfo.Hash);
		Assert.Equal(lockShown, lockPanel.transform.position);
		Assert.Equal("Score 100 on\nFirst Light\nto unlock", GameObject.Find("LockText").GetComponent<TextMesh>().text);

		// A drag to the wheel's end lands on the last level, unlocked by the second.
		WheelDrag(600, 30);
		Assert.Equal("pack-4", focused.levelInfo.Hash);
		Assert.Equal("Score 1000 on\nSecond Wind\nto unlock", GameObject.Find("LockText").GetComponent<TextMesh>().text);

		// A flick down stops at once and snaps the wheel onto the third level's slot.
		WheelDrag(-200, 1);
		Assert.Equal("pack-3", focused.levelInfo.Hash);
		// Snapped to 0.15 × 2 − 0.225 = 0.075, checked to three decimals.
		Assert.Equal(0.15f * 2 - 0.225f, GameObject.Find("WheelCenter").transform.localPosition.y, 3);
		NoExceptions();
	}

	[Fact]
	public void WheelPlaysTheFocusedLevelOnlyWhenUnlocked()
	{
		Open("PortalWheelScene");
		// Finishing the first level opens the third level, going by the lock text in the previous
		// test, but the last level stays locked behind the second.
		LockCodes.Add("pack-1-done");
		Engine.Run(1f);
		// The last level stays locked behind the second.
		WheelDrag(600, 30);
		Press(KeyCode.Return);
		Engine.Run(1f);
		// Return on the locked last level leaves the wheel scene loaded.
		Assert.Equal("PortalWheelScene", Application.loadedLevelName);

		// The flick lands back on the now unlocked third level, and its play button starts it.
		WheelDrag(-200, 1);
		Tap("PlayButton");
		RunUntilLoaded("GameScene");
		Assert.Equal("pack-3", Get<GameScript>("Game").levelInfo.Hash);
		NoExceptions();
	}

	// ---- 4. unlocking

	static void Continue(LevelInfo level, long score)
	{
		// Sets the level and score that the continue action reads, then presses Return.
		Open("StatisticsScene");
		var statistics = Get<StatisticsScript>("Statistics");
		statistics.levelInfo = level;
		statistics.score = score;
		Press(KeyCode.Return);
	}

	[Theory]
	[InlineData(99, false)]
	[InlineData(100, true)]
	public void ContinueUnlocksOnlyAtTheThreshold(long score, bool unlocks)
	{
		Continue(Scenes.PackLevels()[0], score);
		// A score of 99 leads to the leaderboard with no lock code; 100 leads to the unlock scene
		// with pack-1-done stored.
		RunUntilLoaded(unlocks ? "LevelUnlockScene" : "LeaderboardStatisticsScene");
		Assert.Equal(unlocks, LockCodes.Contains("pack-1-done"));

		// A new lock code manager, as on the next run, reads the codes back from the prefs.
		Object.Destroy(GameObject.Find("LockCodeCache"));
		Engine.Frame();
		Application.LoadLevel("LevelPackScene");
		Engine.Run(0.1f);
		Assert.Equal(unlocks, LockCodes.Contains("pack-1-done"));
		// The second portal's lock follows the code read back from the prefs.
		Assert.Equal(unlocks, !Portal("pack-2").FindInChildren("Lock").activeSelf);
	}

	[Fact]
	public void ContinueAfterAnAlreadyUnlockedLevelShowsTheLeaderboard()
	{
		// The first Continue at 500 unlocks; the second, with the code already stored, goes
		// straight to the leaderboard.
		Continue(Scenes.PackLevels()[0], 500);
		RunUntilLoaded("LevelUnlockScene");
		Application.LoadLevel("StatisticsScene");
		Engine.Frame();
		Press(KeyCode.Return);
		RunUntilLoaded("LeaderboardStatisticsScene");
	}

	[Fact]
	public void AFinishedLevelUnlocksTheNextInTurnAndShowsItsTopScore()
	{
		Open("LevelPackScene");
		Press(KeyCode.RightArrow);
		Engine.Run(1f);
		Press(KeyCode.Return);
		RunUntilLoaded("GameScene");
		// The autopilot scores for a while, then the game's M key ends the level.
		Press(KeyCode.P);
		Engine.Run(15f);
		Press(KeyCode.M);
		Engine.Run(1.5f);
		NoExceptions();
		RunUntilLoaded("StatisticsScene");
		long score = Get<StatisticsScript>("Statistics").score;
		// A score of at least 100 clears the first level's unlock threshold.
		Assert.True(score >= 100);

		Press(KeyCode.Return);
		RunUntilLoaded("LevelUnlockScene");
		var message = Get<TextMesh>("UnlockMessage");
		// Each Space press advances the unlock messages; the continue button stays hidden while
		// any message is left.
		Press(KeyCode.Space);
		Assert.Equal("\"Second Wind\"\nis now unlocked", message.text);
		Assert.Null(GameObject.Find("ContinueButton"));
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		Assert.Equal("\"Third Rail\"\nis now unlocked", message.text);
		Press(KeyCode.Return);
		RunUntilLoaded("LevelPackScene");
		Engine.Run(1f);
		// Back in the level pack, the newly unlocked pack-2 is focused and open, while pack-4
		// stays locked.
		Assert.Equal("pack-2", Get<LevelFocusedScript>("ScrollBar").LevelInfo.Hash);
		Assert.False(Portal("pack-2").FindInChildren("Lock").activeSelf);
		Assert.True(Portal("pack-4").FindInChildren("Lock").activeSelf);

		Application.LoadLevel("PortalWheelScene");
		Engine.Run(1f);
		// The wheel scene's first score slot shows the formatted score; the second is empty
		// because pack-2 was never played.
		Assert.Equal(Util.FormatScore(score), Get<TextMesh>("Score1").text);
		Assert.Equal("", Get<TextMesh>("Score2").text);
		NoExceptions();
	}

	// ---- 5. menu camera

	static MenuCameraScript Settle()
	{
		var camera = Get<MenuCameraScript>("Camera");
		// Waits at most 300 frames for the camera to report Focused and returns it either way, so
		// the caller's assert names the point actually reached.
		for (int i = 0; i < 5 * 60 && camera.State != MenuCameraScript.MenuCameraState.Focused; i++) Engine.Frame();
		return camera;
	}

	static void Swipe(Vector2 from, Vector2 to)
	{
		Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		Engine.Frame();
	}

	[Fact]
	public void MenuCameraMovesBetweenFocusPointsByButtonsKeysAndSwipes()
	{
		Open("HomeScene");
		Assert.Equal("HomeFocus", Settle().CurrentFocusPoint.name);
		Tap("UpButton");
		Assert.Equal("SettingsFocus", Settle().CurrentFocusPoint.name);
		Press(KeyCode.DownArrow);
		Assert.Equal("HomeFocus", Settle().CurrentFocusPoint.name);
		Tap("LeftButton");
		Assert.Equal("AboutFocus", Settle().CurrentFocusPoint.name);
		Press(KeyCode.RightArrow);
		MenuCameraScript camera = Settle();
		Assert.Equal("HomeFocus", camera.CurrentFocusPoint.name);
		// Back at home, the camera is within 16 units of (12, 0, −50).
		Assert.True((camera.transform.position - new Vector3(12, 0, -50)).magnitude < 16f);

		// A swipe to the left brings in the point on the right: the tutorial, entered on arrival.
		Swipe(new Vector2(900, 360), new Vector2(300, 360));
		Assert.Equal("TutorialFocus", camera.CurrentFocusPoint.name);
		RunUntilLoaded("TutorialScene");
		// Entering the tutorial stores home as the focus point for the next menu camera.
		Assert.Equal("HomeFocus", Get<MenuCameraSettings>("MenuCameraSettings").focusPointName);

		// Down leads to the credits, entered on arrival.
		Open("HomeScene");
		Settle();
		Tap("DownButton");
		RunUntilLoaded("CreditsScene");
		NoExceptions();
	}

	[Fact]
	public void AReplacedCameraReopensTheMenuAtTheStoredFocusPoint()
	{
		Open("LevelPackScene");
		Engine.Run(1f);
		// Storing AboutFocus before leaving makes the rebuilt home menu open there, and only one
		// menu camera survives the load.
		Get<MenuCameraSettings>("MenuCameraSettings").focusPointName = "AboutFocus";
		Press(KeyCode.H);
		RunUntilLoaded("HomeScene");
		MenuCameraScript camera = Settle();
		Assert.Equal("AboutFocus", camera.CurrentFocusPoint.name);
		Assert.Single(Object.FindObjectsOfType<MenuCameraScript>());

		// The new scene slides out with the new camera's transitions.
		GameObject title = GameObject.Find("HomeTitle");
		Press(KeyCode.E);
		// The title is reparented under TransitionOut at once, so the kept camera's transitions
		// act on the new scene's objects.
		Assert.Equal("TransitionOut", title.transform.parent.name);
		RunUntilLoaded("LevelPackScene");
		NoExceptions();
	}

	[Fact]
	public void BackHomeTheCameraSettlesOnAHomePointAndMoves()
	{
		Open("HomeScene");
		Press(KeyCode.E);
		RunUntilLoaded("LevelPackScene");
		Press(KeyCode.Escape);
		RunUntilLoaded("HomeScene");
		// After a round trip through the level pack, the camera still settles and takes button
		// input.
		Assert.Equal("HomeFocus", Settle().CurrentFocusPoint.name);
		Tap("UpButton");
		Assert.Equal("SettingsFocus", Settle().CurrentFocusPoint.name);
		NoExceptions();
	}

	// ---- 6. transitions

	[Fact]
	public void TransitionSlidesOutLoadsAndSlidesInThenRunsAQueuedRequest()
	{
		Open("HomeScene");
		Settle();
		var transition = Get<TransitionScript>("Camera");
		GameObject title = GameObject.Find("HomeTitle");
		Press(KeyCode.E);
		Assert.Equal(TransitionState.Out, transition.State);
		Assert.Equal("TransitionOut", title.transform.parent.name);
		// A second request while sliding out returns false, yet the credits scene still loads once
		// the level pack has slid in, so the request is held and run later.
		Assert.False(transition.Transit("CreditsScene", Transition.Left));
		Engine.Run(0.4f);
		// After 0.4 s the title has slid far up, but the old scene is still loaded.
		Assert.True(title.transform.position.y > 100);
		Assert.Equal("HomeScene", Application.loadedLevelName);

		for (int i = 0; i < 60 && Application.loadedLevelName == "HomeScene"; i++) Engine.Frame();
		Assert.Equal("LevelPackScene", Application.loadedLevelName);
		Assert.Equal(TransitionState.In, transition.State);
		// Compared with == rather than Assert.Null, since a destroyed Unity object equals null
		// only through Unity's overloaded operator.
		Assert.True(title == null);
		Engine.Frame();
		Engine.Frame();
		Transform header = GameObject.Find("PackHeader").transform;
		// Two frames into sliding in, the header is still below its place; it reaches the origin
		// after 0.5 s.
		Assert.True(header.position.y < -1);
		Engine.Run(0.5f);
		Assert.Equal(Vector3.zero, header.position);

		RunUntilLoaded("CreditsScene");
		NoExceptions();
	}

	[Fact]
	public void ScriptsOnTheKeptCameraLetGoOfObjectsASceneChangeDestroyed()
	{
		Open("LevelPackScene");
		// The added component stays on a scene object through three scene changes driven by the
		// kept camera's scripts; any reference held to a destroyed object would log an exception.
		GameObject.Find("PackTitle").AddComponent<DestroyChildrenOnTransitionEnd>();
		Engine.Run(1f);
		Press(KeyCode.Escape);
		RunUntilLoaded("HomeScene");
		Press(KeyCode.E);
		RunUntilLoaded("LevelPackScene");
		Press(KeyCode.H);
		RunUntilLoaded("HomeScene");
		NoExceptions();
	}

	// ---- 7. credits and menu music

	[Fact]
	public void CreditsScrollThenReturnHome()
	{
		Open("CreditsScene");
		Transform credits = GameObject.Find("Credits").transform;
		Engine.Run(1f);
		// After one second the credits have scrolled to between 90 and 110, and when they end the
		// home scene loads by itself.
		Assert.InRange(credits.localPosition.y, 90f, 110f);
		RunUntilLoaded("HomeScene");
		NoExceptions();
	}

	[Fact]
	public void MenuMusicPlaysItsTracksInTurnAndPausesPlaysAndStopsOnRequest()
	{
		Open("HomeScene");
		AudioSource music = Get<AudioSource>("Camera");
		Assert.Equal("MenuTrack", music.clip.name);
		// After 30.5 s the first track has given way to the second.
		Engine.Run(30.5f);
		Assert.Equal("MenuTrack2", music.clip.name);
		Assert.True(music.isPlaying);

		Application.LoadLevel("PortalWheelScene");
		Engine.Run(1f);
		// The menu music stops on the wheel scene and, when home loads, resumes from the same time
		// within one decimal place.
		Assert.False(music.isPlaying);
		float at = music.time;
		Application.LoadLevel("HomeScene");
		Engine.Frame();
		Engine.Frame();
		Assert.True(music.isPlaying);
		Assert.Equal(at, music.time, 1);

		Application.LoadLevel("CreditsScene");
		Engine.Run(1f);
		Assert.False(music.isPlaying);
		RunUntilLoaded("HomeScene");
		// Back from the credits, the playlist starts over at the first track.
		Assert.Equal("MenuTrack", music.clip.name);
		Assert.True(music.isPlaying);
	}

	// ---- 8. panels, labels and texts

	[Fact]
	public void AWarpAskedToOpenWhileClosingOpensAgainAfterItsDelay()
	{
		Open("EffectsScene");
		var warp = Get<WarpScript>("Panel");
		Engine.Run(1.1f);
		// 1.1 s after opening, the panel is warping out; a delayed open asked for then still
		// leaves it open 1.2 s later.
		Assert.Equal(WarpScript.WarpState.WarpingOut, warp.State);
		warp.OpenWithDelay();
		Engine.Run(1.2f);
		Assert.Equal(WarpScript.WarpState.Open, warp.State);
	}

	[Fact]
	public void TextPlayedDuringAnEraseStaysTyped()
	{
		Open("EffectsScene");
		var typer = Get<TextTyperScript>("Typer");
		typer.Play("Shared");
		Engine.Run(1f);
		// An erase started after one second and cut off after 0.25 s by a new play must not eat
		// the new text.
		typer.ReversePlay();
		Engine.Run(0.25f);
		typer.Play("Saved");
		Engine.Run(1.5f);
		Assert.Equal("Saved", Get<TextMesh>("Typer").text);
	}

	[Fact]
	public void ScrollingLettersShowOneCellOfTheLetterStrip()
	{
		Open("EffectsScene");
		GameObject[] letters = GameObject.Find("Playfield").GetChildren().Where(go => go.name.StartsWith("Letter")).ToArray();
		Assert.Equal(3, letters.Length);
		foreach (GameObject letter in letters)
		{
			// Each letter's main and glow textures show one twenty-sixth of the strip's width at
			// full height.
			Assert.Equal(new Vector2(1f / 26, 1), letter.renderer.material.GetTextureScale("_MainTex"));
			Assert.Equal(new Vector2(1f / 26, 1), letter.renderer.material.GetTextureScale("_GlowTex"));
		}
	}

	[Fact]
	public void ALabelShrunkToItsMaxWidthStaysShrunkWhenTheLanguageChanges()
	{
		Open("LevelPackScene");
		var label = Portal("pack-1").FindInChildren("DifficultyText").GetComponent<SetTextMultiLanguage>();
		Vector3 scale = label.transform.localScale;
		label.respectMaxWidth = true;
		// The limit is a quarter of the label's rendered width (half its extents); the label
		// scales to 0.4 of its size and keeps that scale through two language changes.
		label.maxWidth = label.renderer.bounds.extents.x / 2;
		var languages = Get<MultiLanguageProvider>("MultiLanguageProvider");
		languages.ActiveLanguage = SystemLanguage.French;
		Assert.Equal(scale.x * 0.4f, label.transform.localScale.x, 4);
		languages.ActiveLanguage = SystemLanguage.English;
		Assert.Equal(scale.x * 0.4f, label.transform.localScale.x, 4);
	}

	[Fact]
	public void AScrollerUnderAMovedParentStaysUnderTheMouse()
	{
		Open("EffectsScene");
		GameObject strip = new GameObject("Strip");
		strip.transform.position = new Vector3(10, 0, 0);
		GameObject scroller = new GameObject("Scroller");
		scroller.transform.parent = strip.transform;
		scroller.transform.localPosition = new Vector3(1, 0, 0);
		scroller.AddComponent<HorizontalScroller>();
		Engine.Frame();
		Vector2 at = Screen(scroller.transform.position);
		Input.mousePosition = new Vector3(at.x, at.y, 0);
		Input.SetKey(KeyCode.Mouse0, true);
		Engine.Frame();
		// The parent sits at x 10 and the scroller at local 1, so its world x is 11 on the press;
		// moving the mouse to the point at x 13 drags it there in world space, despite the parent.
		Assert.Equal(11f, scroller.transform.position.x, 3);
		at = Screen(new Vector3(13, 0, 0));
		Input.mousePosition = new Vector3(at.x, at.y, 0);
		Engine.Frame();
		Assert.Equal(13f, scroller.transform.position.x, 3);
	}
}
