/*
 * Drives the game scene through the same entry path a player uses and checks controls, gate
 * scoring, strikes and layers, power-ups, the pause menu and game-over mode. Every test starts
 * with Enter, which resets the scenes, seeds preferences, builds the prefs manager and menu
 * settings, opens the entry scene and steps frames until the game scene's camera is ready. Helpers
 * feed keys and touches one frame at a time through Input and Engine.Frame. RunUntil steps at 60
 * frames a second up to a time limit and then asserts. Scene objects are looked up by name on
 * every access, so they still resolve after a reload.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Achievements = Constants.Social.GooglePlay.Achievements;

/// <summary>
/// Playing the placeholder level (both layers) in the GameScene as the example builds it, entered
/// through the MenuEntryScene as the level pack's play button does.
/// </summary>
public class PlayTests
{
	/// <summary>
	/// A null scheme leaves ControlScheme unset, so the game falls back on its default; the Theory
	/// below shows that default adds SwipeInput.
	/// </summary>
	static PlayerScript Enter(string scheme = null)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		if (scheme != null) PlayerPrefs.SetString("ControlScheme", scheme);
		// The entry scene reads MenuToLoad to pick the next scene; the exit test shows it
		// switching to LevelPackScene through the same key.
		PlayerPrefs.SetString("MenuToLoad", "GameScene");
		Engine.Build(() =>
		{
			new GameObject("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
			// LevelInfo is what the game scene plays, so every test here runs
			// Scenes.PlaceholderLevel.
			new GameObject("MenuSettings").AddComponent<MenuSettingsScript>().LevelInfo = Scenes.PlaceholderLevel;
		});
		Scenes.Open("MenuEntryScene");
		// Up to 600 frames for the entry scene to hand over to GameScene, then up to 300 more for
		// the camera's transition to reach Ready, so no test input lands mid-transition.
		RunUntil(() => Application.loadedLevelName == "GameScene", 10);
		RunUntil(() => Find<TransitionScript>("Camera").State == TransitionState.Ready, 5);
		return Services.PlayerScript;
	}

	static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	static ScoreTrackerScript Score { get { return Find<ScoreTrackerScript>("ScoreTracker"); } }
	static MultiplierTrackerScript Multiplier { get { return Find<MultiplierTrackerScript>("MultiplierTracker"); } }
	static EntityControllerScript Entities { get { return Find<EntityControllerScript>("EntityController"); } }
	static GameScript Game { get { return Find<GameScript>("Game"); } }

	static void RunUntil(Func<bool> done, float seconds)
	{
		// Each second of the limit buys 60 frames, e.g. 5 s gives at most 300; the condition is
		// checked before each frame, so one that already holds costs no frame.
		for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Frame();
		// Checked once more after the loop, so running out of frames fails with the time in the
		// message.
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	static void Press(KeyCode key)
	{
		Input.Press(key);
		Engine.Frame();
	}

	static void Touch(TouchPhase phase, float x, float y, float dy = 0)
	{
		// Motion is only vertical: deltaPosition carries dy as the swipe distance, and deltaTime
		// is one 60 fps frame.
		Input.SetTouches(new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(0, dy), deltaTime = 1f / 60f });
		Engine.Frame();
	}

	/// <summary>
	/// Three frames: finger down, moved by dy with that delta, and lifted at the moved spot.
	/// </summary>
	static void Swipe(float x, float y, float dy)
	{
		Touch(TouchPhase.Began, x, y);
		Touch(TouchPhase.Moved, x, y + dy, dy);
		Touch(TouchPhase.Ended, x, y + dy);
	}

	/// <summary>Touches a button's mesh through the camera and lifts the finger.</summary>
	static void Tap(string button)
	{
		// Projects the button's world position through the scene camera, so the touch hits it on
		// whatever screen size the engine reports.
		Vector3 p = GameObject.Find("Camera").camera.WorldToScreenPoint(GameObject.Find(button).transform.position);
		Touch(TouchPhase.Began, p.x, p.y);
		Touch(TouchPhase.Ended, p.x, p.y);
	}

	static T Spawned<T>() where T : BaseEntity
	{
		// Returns the first entity in the controller's list that carries a T, or null when none
		// has spawned.
		return Entities.Entities.Select(e => e.GetComponent<T>()).FirstOrDefault(e => e != null);
	}

	/// <summary>The achievement's stored steps (or 1 for an unlocked one), as the game keeps them.</summary>
	static int Achievement(string id)
	{
		// Store writes the active social state into PlayerPrefs first; an achievement never stored
		// reads back as 0, the PlayerPrefs.GetInt default.
		Find<SocialManager>("SocialManager").Active.Store();
		return PlayerPrefs.GetInt("GooglePlaySocial.Achievements." + id);
	}

	/// <summary>
	/// Outside SettingsTests script exceptions are only logged, so tests check the log for lines
	/// starting with "Exception".
	/// </summary>
	static bool NoExceptions { get { return !Debug.Logged.Any(line => line.StartsWith("Exception")); } }

	// ---- controls

	[Theory]
	[InlineData(null)]
	[InlineData("Swipe")]
	[InlineData("Tap")]
	public void ControlSchemeAddsItsInputThatMovesAndResizesThePlayer(string scheme)
	{
		// Left-side touches move and right-side ones resize. The player starts on lane 4: a low
		// tap lowers it to 3, an upward swipe raises it to 5, and both schemes grow it one step to
		// Size5.
		PlayerScript player = Enter(scheme);
		bool tap = scheme == "Tap";
		Assert.Equal(tap, player.GetComponent<TapInput>() != null);
		Assert.Equal(!tap, player.GetComponent<SwipeInput>() != null);
		if (tap)
		{
			Touch(TouchPhase.Began, 300, 100);
			Touch(TouchPhase.Began, 900, 500);
		}
		else
		{
			Swipe(300, 300, 40);
			Swipe(900, 300, 40);
		}
		Assert.Equal(tap ? 3 : 5, player.Pos);
		Assert.Equal(PlayerScript.Size5, player.Size);
	}

	[Fact]
	public void AfterTheSystemCancelsASwipeTheNextSwipesStepFromTheirOwnStart()
	{
		PlayerScript player = Enter("Swipe");
		// Each finger goes down at y 300 and is cancelled before a fresh swipe from y 100 up by
		// 40; only one lane and one size step result, so the cancelled touch's start is not used.
		foreach (float x in new[] { 300f, 900f })
		{
			Touch(TouchPhase.Began, x, 300);
			Touch(TouchPhase.Canceled, x, 300);
			Swipe(x, 100, 40);
		}
		Assert.Equal(PlayerScript.StartingPosition + 1, player.Pos);
		Assert.Equal(PlayerScript.Size5, player.Size);
	}

	[Fact]
	public void ArrowKeysMoveAndResizeThePlayerWithinTheGrid()
	{
		PlayerScript player = Enter();
		// Five presses stop at GridHeight - 2, the highest lane for the starting size.
		for (int i = 0; i < 5; i++) Press(KeyCode.UpArrow);
		Assert.Equal(GameScript.GridHeight - 2, player.Pos);
		Press(KeyCode.DownArrow);
		Assert.Equal(GameScript.GridHeight - 3, player.Pos);
		// Three presses each way end on Size1 and Size5; presses past the smallest or largest size
		// are ignored, and growing on GridHeight - 3 keeps the lane.
		for (int i = 0; i < 3; i++) Press(KeyCode.LeftArrow);
		Assert.Equal(PlayerScript.Size1, player.Size);
		for (int i = 0; i < 3; i++) Press(KeyCode.RightArrow);
		Assert.Equal(PlayerScript.Size5, player.Size);
		Assert.Equal(GameScript.GridHeight - 3, player.Pos);
		// Five lanes tall, the player's lowest lane is 2; presses beyond it are not kept.
		for (int i = 0; i < 8; i++) Press(KeyCode.DownArrow);
		Assert.Equal(2, player.Pos);
		Press(KeyCode.UpArrow);
		Assert.Equal(3, player.Pos);
	}

	[Theory]
	[InlineData(null)]
	[InlineData("Tap")]
	public void AfterGrowingAtEitherEdgeThePlayerMovesOffIt(string scheme)
	{
		PlayerScript player = Enter(scheme);
		// lower, raise, shrink, grow
		Action[] control = scheme == "Tap"
			? new Action[] { () => Touch(TouchPhase.Began, 300, 100), () => Touch(TouchPhase.Began, 300, 450), () => Touch(TouchPhase.Began, 900, 100), () => Touch(TouchPhase.Began, 900, 500) }
			: new Action[] { () => Press(KeyCode.DownArrow), () => Press(KeyCode.UpArrow), () => Press(KeyCode.LeftArrow), () => Press(KeyCode.RightArrow) };
		// times(n, c) runs control c n times; indexes follow the comment order: 0 lower, 1 raise,
		// 2 shrink, 3 grow.
		Action<int, int> times = (n, c) => { for (int i = 0; i < n; i++) control[c](); };
		// Shrinking to one lane lets four lowers reach the bottom from lane 4; growing twice there
		// pushes the five-lane player up to lane 2, its lowest lane.
		times(1, 2); times(4, 0); times(2, 3);
		Assert.Equal(2, player.Pos);
		times(1, 1);
		Assert.Equal(3, player.Pos);
		// The same at the top: one lane tall, five raises reach the top, and growing there moves
		// the player down to GridHeight - 3.
		times(2, 2); times(5, 1); times(2, 3);
		Assert.Equal(GameScript.GridHeight - 3, player.Pos);
		times(1, 0);
		Assert.Equal(GameScript.GridHeight - 4, player.Pos);
	}

	[Fact]
	public void AResizeInsideAGateEndsWithTheAvatarUpright()
	{
		Enter();
		// Waits until the first fixed gate's collider has just started touching, so the resize
		// happens inside the gate.
		RunUntil(() => Spawned<FixedGateScript>() != null && Spawned<FixedGateScript>().collider1d.State == CollisionState.StartTouch, 10);
		Press(KeyCode.RightArrow);
		Engine.Run(0.5f);
		Assert.Equal(1f, Services.Avatar.transform.localScale.y);
	}

	[Fact]
	public void ARequestToGrowPastTheGateAroundThePlayerGrowsOnlyToTheGatesSizeUntilItPasses()
	{
		PlayerScript player = Enter();
		// Shrinks to Size1 first, so the Size3 gate is larger than the player when it arrives.
		Press(KeyCode.LeftArrow);
		FixedGateScript gate = null;
		RunUntil(() => (gate = Spawned<FixedGateScript>()) != null && gate.collider1d.State == CollisionState.StartTouch, 10);
		Assert.Equal(PlayerScript.Size3, gate.size);
		// A jump of two sizes at once, as the endless reverse effect asks for.
		player.DesiredSize = PlayerScript.Size5;
		Engine.Frame();
		// While the gate still surrounds the player, the two-step request stops at the gate's
		// Size3; after the collider reports Finished, one more frame completes the growth to
		// Size5.
		Assert.Equal(PlayerScript.Size3, player.Size);
		RunUntil(() => gate.collider1d.State == CollisionState.Finished, 5);
		Engine.Frame();
		Assert.Equal(PlayerScript.Size5, player.Size);
	}

	// ---- gates

	/// <summary>The third gate is five lanes wide; the player meets it at sizes 5, 3 or 1.</summary>
	[Theory]
	[InlineData(2, 10, 4)]
	[InlineData(1, 5, 3)]
	[InlineData(0, 2, 3)]
	public void GatesScoreByFitTimesTheMultiplier(int size, int points, int multiplierAfter)
	{
		// Size indexes 2, 1, 0 stand for Size5, Size3 and Size1. The first two gates score 10 at
		// multipliers 1 and 2, giving 30 and multiplier 3. The third scores its fit points times
		// 3: a perfect fit adds 30 and raises the multiplier to 4, while Size1 adds 2 × 3 = 6,
		// keeps it at 3 and counts an imperfect gate.
		Enter();
		RunUntil(() => Entities.Entities.Count > 0, 5);
		FixedGateScript first = Spawned<FixedGateScript>();
		// The first gate spawns ahead of the player, before the music reaches its time.
		Assert.True(first.Position > 0);
		Assert.True(Services.MusicScript.GetTime() < Services.MusicScript.ToMusicTime(first.time));
		RunUntil(() => Score.Score == 10, 5);
		Assert.Equal(2, Multiplier.Multiplier);
		RunUntil(() => Score.Score == 30, 5);
		RunUntil(() => !first.gameObject.activeSelf, 5);
		// Steps one size per arrow from StartingSize toward the wanted index, pressing nothing
		// when they are already equal.
		for (int i = PlayerScript.StartingSize; i != size; i += Math.Sign(size - i)) Press(size > i ? KeyCode.RightArrow : KeyCode.LeftArrow);
		RunUntil(() => Score.Score > 30, 5);
		Assert.Equal(30 + points * 3, Score.Score);
		Assert.Equal(multiplierAfter, Multiplier.Multiplier);
		Assert.Equal(points == 10 ? 0 : 1, Multiplier.TotalImperfectGateCount);
	}

	[Fact]
	public void ACrashResetsTheMultiplierCountsAStrikeAndRecyclesTheGate()
	{
		Enter();
		RunUntil(() => Score.Score == 30, 10);
		// From lane 4 three raises put the player into the third gate: the crash keeps the score
		// at 30, drops the multiplier to 1, counts one strike, and takes the gate out of play and
		// out of the entity list.
		for (int i = 0; i < 3; i++) Press(KeyCode.UpArrow);
		FixedGateScript third = Spawned<FixedGateScript>();
		RunUntil(() => Multiplier.Multiplier == 1, 5);
		Assert.Equal(30, Score.Score);
		Assert.Equal(1, Multiplier.TotalImperfectGateCount);
		Assert.False(third.gameObject.activeSelf);
		Assert.DoesNotContain(third.gameObject, Entities.Entities);
	}

	[Fact]
	public void APassedClampGateReturnsToThePool()
	{
		Enter();
		// In these tests P is followed by later content: here a clamp gate within 15 s, in the
		// layer test a completed layer.
		Press(KeyCode.P);
		RunUntil(() => Spawned<ClampGateScript>() != null, 15);
		ClampGateScript clamp = Spawned<ClampGateScript>();
		RunUntil(() => clamp.collider1d.State == CollisionState.StartTouch, 5);
		int perfect = Multiplier.PerfectGateCount;
		RunUntil(() => clamp.collider1d.State == CollisionState.PassedMiddle, 5);
		// The perfect count rises one frame after the collider reports PassedMiddle.
		Engine.Frame();
		Assert.Equal(perfect + 1, Multiplier.PerfectGateCount);
		RunUntil(() => !clamp.gameObject.activeSelf, 5);
		// The layer's five clamp gates are played by two pooled gates.
		var used = new System.Collections.Generic.HashSet<ClampGateScript> { clamp };
		// Up to 30 s of frames, stopping once a second layer completes, collecting every clamp
		// gate seen; the set merges reused instances, so a count of 2 means the layer's gates are
		// played by two pooled objects.
		for (int i = 0; i < 60 * 30; i++)
		{
			Engine.Frame();
			if (Game.LayersCompleted > 1) break;
			used.UnionWith(Entities.Entities.Select(e => e.GetComponent<ClampGateScript>()).Where(c => c != null));
		}
		Assert.Equal(2, used.Count);
	}

	[Fact]
	public void ACrashCancelsTheSmallSizeAchievement()
	{
		Enter();
		// One shrink to Size1, then play on until three strikes end the level on StatisticsScene;
		// the small-size achievement must still read 0.
		Press(KeyCode.LeftArrow);
		RunUntil(() => Multiplier.TotalImperfectGateCount >= 3, 20);
		RunUntil(() => Application.loadedLevelName == "StatisticsScene", 40);
		Assert.Equal(0, Achievement(Achievements.DoesSizeMatterId));
	}

	// ---- strikes and layers

	static string StrikesText()
	{
		// Takes the last object with that name in Engine.AllObjects.
		return Engine.AllObjects.Last(o => o.name == "PercentagePerfectText").GetComponent<TextMesh>().text;
	}

	[Fact]
	public void EachLayerEndLoadsTheNextWithTheStrikesLeftOverTheLevel()
	{
		Enter();
		// Strikes carry across layers: with one strike the text reads "2 strikes left", with two
		// it reads "1 strike left" in the singular, and play stays in GameScene while strikes
		// remain.
		RunUntil(() => Multiplier.TotalImperfectGateCount == 1, 10);
		Press(KeyCode.P);
		RunUntil(() => Game.LayersCompleted == 2, 40);
		Assert.Equal(1, Game.CurrentLayer);
		Assert.Equal("2 strikes left", StrikesText());
		Press(KeyCode.P);
		RunUntil(() => Multiplier.TotalImperfectGateCount == 2, 10);
		Press(KeyCode.P);
		RunUntil(() => Game.LayersCompleted == 3, 40);
		Assert.Equal(1, Game.CurrentLayer);
		Assert.Equal("1 strike left", StrikesText());
		Assert.Equal("GameScene", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void ThreeStrikesEndTheLevelAtTheLayersEnd(int optOutMetrics)
	{
		Enter();
		// OptOutMetrics 1 must suppress the level-clear report; 0 must produce the exact line
		// below with the final score and max multiplier.
		Find<PlayerPrefsManager>("PlayerPrefsManager").SetInt("OptOutMetrics", optOutMetrics);
		RunUntil(() => Multiplier.TotalImperfectGateCount >= 3, 20);
		// The third strike does not end the level at once: LayersCompleted stays 1 until
		// LevelCompleted fires at the layer's end.
		Assert.Equal(1, Game.LayersCompleted);
		bool completed = false;
		Game.LevelCompleted += () => completed = true;
		RunUntil(() => completed, 40);
		Assert.Equal(1, Game.LayersCompleted);
		Assert.Equal(optOutMetrics == 0, Debug.Logged.Contains("Reporting level-clear[level-hash=placeholder, score=" + Score.Score + ", max-multiplier=" + Multiplier.MaxMultiplier + ", layers-completed=1]... "));
		foreach (string id in new[] { Achievements.EnjoyId, Achievements.PersistentId, Achievements.NumberOneFanId, Achievements.AddictId })
			Assert.Equal(1, Achievement(id));
		RunUntil(() => Application.loadedLevelName == "StatisticsScene", 5);
	}

	// ---- power-ups

	[Fact]
	public void TheSlowMoTriggerScoresStepsTheMultiplierAndSlowsTheMusic()
	{
		Enter();
		Press(KeyCode.P);
		long score = 0;
		int multiplier = 0;
		GameObject player = Services.Player;
		// Saves score and multiplier before every frame for up to 20 s, so when the slow-mo effect
		// appears they hold the values from just before the pickup, which must add 10 × multiplier
		// and raise the multiplier by one.
		for (int i = 0; i < 60 * 20 && player.GetComponent<SlowMoEffectScript>() == null; i++)
		{
			score = Score.Score;
			multiplier = Multiplier.Multiplier;
			Engine.Frame();
		}
		Assert.Equal(score + 10 * multiplier, Score.Score);
		Assert.Equal(multiplier + 1, Multiplier.Multiplier);
		Engine.Run(2f);
		// Two seconds later the music pitch has dropped below 0.8.
		Assert.True(Services.MusicPlayer.audio.pitch < 0.8f);
		Assert.Equal(1, Achievement(Achievements.SlowMoId));
		foreach (string id in new[] { Achievements.PickupId, Achievements.CollectorId, Achievements.HoarderId })
			Assert.Equal(1, Achievement(id));
		Assert.True(NoExceptions);
	}

	[Fact]
	public void UnderTheBodyDoubleEachGateScoresTwice()
	{
		Enter();
		Press(KeyCode.P);
		GameObject player = Services.Player;
		// Under the body double one gate counts twice: e.g. at multiplier 3 the score rises by 30
		// + 40 = 70 and the perfect count by 2.
		RunUntil(() => player.GetComponent<BodyDoubleEffectScript>() != null, 60);
		long score = Score.Score;
		int multiplier = Multiplier.Multiplier, perfect = Multiplier.PerfectGateCount;
		RunUntil(() => Score.Score > score, 2);
		Engine.Run(0.3f);
		Assert.Equal(perfect + 2, Multiplier.PerfectGateCount);
		Assert.Equal(score + 10 * multiplier + 10 * (multiplier + 1), Score.Score);
		Assert.Equal(1, Achievement(Achievements.BodyDoubleId));
		// The first layer's slow-mo trigger was the first pickup.
		Assert.Equal(2, Achievement(Achievements.PickupId));
		Assert.True(NoExceptions);
	}

	// ---- pause, resume, retry and exit

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PauseStopsMusicAndGatesUntilTheCountdownResumes(bool button)
	{
		Enter();
		// Waits until the music plays and a gate exists, so freezing both can be checked.
		RunUntil(() => Services.MusicScript.State == MusicScript.MusicState.Playing && Entities.Entities.Count > 0, 10);
		var pause = Find<PauseControllerScript>("PauseController");
		if (button) Tap("PauseButton"); else Press(KeyCode.Escape);
		Assert.True(pause.IsPaused);
		Assert.False(Services.MusicPlayer.audio.isPlaying);
		Assert.False(GameObject.Find("PauseButton").GetComponent<MeshButtonScript>().enabled);
		FixedGateScript gate = Spawned<FixedGateScript>();
		float position = gate.Position, time = Services.MusicScript.GetTime();
		// Two paused seconds must leave the gate's position and the music time exactly unchanged.
		Engine.Run(2f);
		Assert.Equal(position, gate.Position);
		Assert.Equal(time, Services.MusicScript.GetTime());

		// Resuming closes the menu and starts a countdown that keeps the game paused for more than
		// 3.5 s and less than 4.5 s; then the music plays and the gate moves again within a frame.
		Tap("ResumeButton");
		Assert.Null(GameObject.Find("PauseMenu"));
		Assert.Equal("!", Find<TextMesh>("ResumeText").text);
		Engine.Run(3.5f);
		Assert.True(pause.IsPaused);
		RunUntil(() => !pause.IsPaused, 1);
		Assert.True(Services.MusicPlayer.audio.isPlaying);
		Engine.Frame();
		Assert.True(gate.Position < position);
	}

	[Fact]
	public void EscapeDuringTheCountdownReopensThePauseMenu()
	{
		Enter();
		// Escape 1.5 s into the countdown brings the menu back and cancels the resume, so the game
		// is still paused well past the countdown's length.
		Press(KeyCode.Escape);
		Tap("ResumeButton");
		Engine.Run(1.5f);
		Press(KeyCode.Escape);
		Assert.NotNull(GameObject.Find("PauseMenu"));
		Engine.Run(4f);
		Assert.True(Find<PauseControllerScript>("PauseController").IsPaused);
	}

	[Fact]
	public void RetryReloadsTheLevel()
	{
		Enter();
		RunUntil(() => Score.Score > 0, 10);
		// The Game object is kept to prove the retry builds a new one rather than resetting the
		// old one.
		GameObject game = GameObject.Find("Game");
		Press(KeyCode.Escape);
		Tap("RetryButton");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.NotSame(game, GameObject.Find("Game"));
		Assert.Equal(0, Score.Score);
		Assert.False(Find<PauseControllerScript>("PauseController").IsPaused);
		Assert.Contains("Reporting retry-level[level=placeholder]... ", Debug.Logged);
	}

	[Fact]
	public void ExitGoesBackToTheLevelPackThroughTheMenuEntry()
	{
		Enter();
		Press(KeyCode.Escape);
		// Exit goes to MenuEntryScene with MenuToLoad set to LevelPackScene, which the entry scene
		// then loads within 5 s.
		Tap("ExitButton");
		Assert.Equal("MenuEntryScene", Application.loadedLevelName);
		Assert.Equal("LevelPackScene", Find<PlayerPrefsManager>("PlayerPrefsManager").GetString("MenuToLoad"));
		RunUntil(() => Application.loadedLevelName == "LevelPackScene", 5);
	}

	// ---- game over mode

	[Theory]
	[InlineData("Swipe")]
	[InlineData("Tap")]
	public void GameOverFadesTheMusicSlidesInRetryThenSwitchesInputOff(string scheme)
	{
		PlayerScript player = Enter(scheme);
		// One frame lets game-over mode start before its event is hooked.
		GameOverScript gameOver = Scenes.GameOverMode();
		Engine.Frame();
		bool over = false;
		gameOver.OnGameOver += () => over = true;
		// Three raises crash the player into the third gate. Half a second after the strike the
		// pitch is partway down; after OnGameOver it is 0 and the retry button sits at y -2,
		// checked to three decimals.
		for (int i = 0; i < 3; i++) Press(KeyCode.UpArrow);
		RunUntil(() => Multiplier.TotalImperfectGateCount == 1, 10);
		Engine.Run(0.5f);
		Assert.InRange(Services.MusicPlayer.audio.pitch, 0.1f, 0.9f);
		RunUntil(() => over, 1);
		Engine.Frame();
		Assert.Equal(0f, Services.MusicPlayer.audio.pitch);
		Assert.Equal(-2f, gameOver.retryButton.transform.localPosition.y, 3);
		// Swipe input has both moving and resizing disabled; with taps, a low touch no longer
		// moves the player.
		if (scheme == "Swipe") Assert.False(player.GetComponent<SwipeInput>().MoveEnabled || player.GetComponent<SwipeInput>().ResizeEnabled);
		else
		{
			int lane = player.Pos;
			Touch(TouchPhase.Began, 300, 100);
			Assert.Equal(lane, player.Pos);
		}
		Assert.True(NoExceptions);
	}
}
