/*
 * Checks sign-in, achievements, leaderboards and kings against the two social plugin classes. The
 * device model picks the service: the Amazon model is answered by GameCircleSocial, the other
 * model by PlayGameServices. Start resets every static and can seed a rival score on both
 * services' boards. Authenticate runs the sign-in scene, and PlayLevel plays the placeholder level
 * through to the statistics scene. xUnit disposes the class after each test, so Dispose fails any
 * test whose log holds an exception. Social, Kings and Prefs look up the live objects on each use,
 * because scene loads can replace them.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Ids = Constants.Social.GooglePlay.Achievements;

public class SocialTests : System.IDisposable
{
	/// <summary>
	/// Model names that SystemInfo.deviceModel is set to, choosing which service the game talks to.
	/// </summary>
	const string Amazon = "Amazon Kindle Fire", Android = "Generic Android Phone";
	/// <summary>
	/// The placeholder level's Google Play and Amazon board ids, as Scenes.PlaceholderLevel sets
	/// them.
	/// </summary>
	const string GoogleBoard = "placeholder-board", AmazonBoard = "placeholder_board";

	/// <summary>No script throws on the way.</summary>
	public void Dispose() { Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception")); }

	/// <summary>
	/// The service the SocialManager currently uses, after it has chosen one by device model.
	/// </summary>
	static ISocial Social { get { return GameObject.Find("SocialManager").GetComponent<SocialManager>().Active; } }
	static KingManager Kings { get { return GameObject.Find("KingManager").GetComponent<KingManager>(); } }
	static PlayerPrefsManager Prefs { get { return GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>(); } }

	static GameObject Child(string path)
	{
		// A path of object names. The first is found in the scene and each later one among the
		// children of the one before, as in "Leaderboard/Row1/RankText".
		string[] names = path.Split('/');
		GameObject go = GameObject.Find(names[0]);
		foreach (string name in names.Skip(1)) go = go.FindInChildren(name);
		return go;
	}

	static string Text(string path) { return Child(path).GetComponent<TextMesh>().text; }

	/// <summary>The king list's entry of the placeholder level, among the pack's.</summary>
	static GameObject PlaceholderKingEntry()
	{
		// Single fails unless exactly one king text belongs to the placeholder level. The entry is
		// that text's parent.
		return Child("ScrollBar/Center/Page").GetComponentsInChildren<KingText>().Single(x => x.levelInfo.Hash == "placeholder").transform.parent.gameObject;
	}

	/// <summary>A clean engine on the given device, with a rival's score on the placeholder level's board.</summary>
	static void Start(string model, long rivalScore = 0)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		SystemInfo.deviceModel = model;
		// A rival is seeded only for a positive score. Google keys it by player id "rival-id" and
		// Amazon by display name "Rival", which is why the expected king ids differ by model.
		if (rivalScore > 0)
		{
			PlayGameServices.Scores.Add(new GPGScore { leaderboardId = GoogleBoard, playerId = "rival-id", displayName = "Rival", value = rivalScore });
			GameCircleSocial.Scores[AmazonBoard] = new System.Collections.Generic.Dictionary<string, long> { { "Rival", rivalScore } };
		}
	}

	static void Authenticate()
	{
		Scenes.Open("AuthenticateScene");
		// Two seconds let sign-in and its sync finish and the next scene load.
		Engine.Run(2);
	}

	/// <summary>Plays the placeholder level: the autopilot passes the first layer, then the player crashes out.</summary>
	static void PlayLevel(System.Action afterFirstLayer = null)
	{
		Scenes.Open("GameScene");
		var game = GameObject.Find("Game").GetComponent<GameScript>();
		// The first P starts the autopilot. Frames run until two layers count as completed, or
		// until 3600 frames pass.
		Input.Press(KeyCode.P);
		for (int i = 0; i < 60 * 60 && game.LayersCompleted < 2; i++) Engine.Frame();
		// The callback runs while the level is still playing, so HUD objects can be read.
		if (afterFirstLayer != null) afterFirstLayer();
		// The second P stops the autopilot, so the player crashes. The loop waits, up to 7200
		// frames, for the scene to change.
		Input.Press(KeyCode.P);
		for (int i = 0; i < 60 * 120 && Application.loadedLevelName == "GameScene"; i++) Engine.Frame();
		Engine.Run(1);
		Assert.Equal("StatisticsScene", Application.loadedLevelName);
	}

	static void Press(KeyCode key)
	{
		Input.Press(key);
		// A whole second, unlike the one frame of SharingTests' Press, so warps and sign-ins
		// settle.
		Engine.Run(1);
	}

	// ---- 1. sign-in

	[Fact]
	public void SignInSyncsThenGoesToTheTutorialOnTheFirstRunAndToTheLevelPackAfter()
	{
		Start(Android, 500);
		Authenticate();
		Assert.True(Social.LocalUser.IsAuthenticated);
		// Sign-in syncs the board, so the seeded rival is its first entry.
		Assert.Equal("rival-id", Social.GetLeaderboard(GoogleBoard).GetEntries()[0].UserId);
		Assert.Equal("TutorialScene", Application.loadedLevelName);
		// A second sign-in, no longer the first run, goes to the level pack. A successful sign-in
		// leaves SkipAuthenticate unset.
		Authenticate();
		Assert.Equal("LevelPackScene", Application.loadedLevelName);
		Assert.False(Prefs.HasKey("SkipAuthenticate"));
	}

	[Theory]
	[InlineData(Android)]
	[InlineData(Amazon)]
	public void RefusedSignInIsRecordedAndTheGameGoesOn(string model)
	{
		Start(model);
		// Both services refuse, so either model sees the refusal.
		PlayGameServices.Refuse = GameCircleSocial.Refuse = true;
		Authenticate();
		Assert.False(Social.LocalUser.IsAuthenticated);
		Assert.Equal(1, Prefs.GetInt("SkipAuthenticate"));
		Assert.Equal("TutorialScene", Application.loadedLevelName);
	}

	[Fact]
	public void SkipLeavesAPendingSignIn()
	{
		Start(Android);
		// Hold leaves the sign-in pending, so the scene stays until Escape skips it.
		PlayGameServices.Hold = true;
		Scenes.Open("AuthenticateScene");
		Engine.Run(1);
		Assert.Equal("AuthenticateScene", Application.loadedLevelName);
		Press(KeyCode.Escape);
		Engine.Run(1);
		Assert.Equal(1, Prefs.GetInt("SkipAuthenticate"));
		Assert.Equal("TutorialScene", Application.loadedLevelName);
	}

	[Fact]
	public void SignInAndSignOutButtonsFollowTheSignedInState()
	{
		Start(Android);
		Scenes.Open("HighscoreScene");
		Engine.Run(1);
		var signIn = GameObject.Find("SignInButton").GetComponent<WarpScript>();
		var signOut = GameObject.Find("SignOutButton").GetComponent<WarpScript>();
		var status = GameObject.Find("SignInStatus").GetComponent<WarpScript>();
		// Signed out: only the sign-in button is open.
		Assert.Equal(new[] { WarpScript.WarpState.Open, WarpScript.WarpState.Closed, WarpScript.WarpState.Closed }, new[] { signIn.State, signOut.State, status.State });

		PlayGameServices.Refuse = true;
		// A refused sign-in leaves the sign-in button open and the others closed.
		Press(KeyCode.I);
		Assert.Equal(WarpScript.WarpState.Open, signIn.State);
		PlayGameServices.Refuse = false;
		Press(KeyCode.I);
		Assert.True(PlayGameServices.isSignedIn());
		Assert.Equal(new[] { WarpScript.WarpState.Closed, WarpScript.WarpState.Open, WarpScript.WarpState.Open }, new[] { signIn.State, signOut.State, status.State });
		// The status shows the signed-in name, "Player", and is emptied again at sign-out.
		Assert.Equal("Player", Text("SignInStatus"));

		Press(KeyCode.O);
		Assert.False(PlayGameServices.isSignedIn());
		Assert.Equal(new[] { WarpScript.WarpState.Open, WarpScript.WarpState.Closed, WarpScript.WarpState.Closed }, new[] { signIn.State, signOut.State, status.State });
		Assert.Equal("", Text("SignInStatus"));
	}

	// ---- 2. achievements

	[Theory]
	[InlineData(Android)]
	[InlineData(Amazon)]
	public void TheLevelsAchievementsReachTheService(string model)
	{
		Start(model);
		Authenticate();
		PlayLevel();
		if (model == Android)
		{
			// One level gives one enjoy step and two pickup steps. On Amazon the same progress
			// arrives as percentages: 10.0 and 20.0.
			Assert.Equal(1, PlayGameServices.AchievementSteps[Ids.EnjoyId]);
			Assert.Equal(2, PlayGameServices.AchievementSteps[Ids.PickupId]);
			Assert.Contains(Ids.BodyDoubleId, PlayGameServices.UnlockedAchievements);
		}
		else
		{
			Assert.Equal(10.0, GameCircleSocial.Achievements["sizedoesmatter_achievements_enjoy"]);
			Assert.Equal(20.0, GameCircleSocial.Achievements["sizedoesmatter_achievements_pickup"]);
			Assert.Equal(100.0, GameCircleSocial.Achievements["sizedoesmatter_achievements_bodydouble"]);
		}
	}

	[Fact]
	public void StepsBeyondAGameCircleAchievementsTotalReportItComplete()
	{
		Start(Amazon);
		Authenticate();
		// Kingslayer counts 20.0 for one step on Amazon, so 6 steps pass its total. The 61-second
		// wait covers the periodic upload, which reports it as 100.
		Social.GetIncrementalAchievement("sizedoesmatter_achievements_kingslayer").AddProgress(6);
		Engine.Run(61);
		Assert.Equal(100.0, GameCircleSocial.Achievements["sizedoesmatter_achievements_kingslayer"]);
	}

	[Fact]
	public void RefusedUploadsAreStoredAndSentAtTheNextSync()
	{
		Start(Android);
		Authenticate();
		PlayGameServices.Refuse = true;
		PlayLevel();
		Engine.Pause(true);
		// The refused uploads are kept in the prefs under these keys, for the next sync to send.
		Assert.Equal(1, PlayerPrefs.GetInt("GooglePlaySocial.Achievements." + Ids.EnjoyId));
		Assert.Equal(1, PlayerPrefs.GetInt("GooglePlaySocial.Leaderboards." + GoogleBoard + ".HasScoreToScore"));
		long score = GameObject.Find("Statistics").GetComponent<StatisticsScript>().score;

		PlayGameServices.Refuse = false;
		// Nothing is sent within 55 seconds. By 61 seconds the sync has sent both the stored step
		// and the stored score.
		Engine.Run(55);
		Assert.Empty(PlayGameServices.AchievementSteps);
		Engine.Run(6);
		Assert.Equal(1, PlayGameServices.AchievementSteps[Ids.EnjoyId]);
		Assert.Equal(score, PlayGameServices.Scores.Single().value);
	}

	[Fact]
	public void RequestsMadeFromAnAnswerAreSentOnceWhenTheServiceAnswersLater()
	{
		Start(Android);
		Authenticate();
		// Defer holds each answer until PlayGameServices.Answer is called.
		PlayGameServices.Defer = true;
		foreach (ILeaderboard board in Social.Leaderboards) board.AddScore(100);
		Social.GetBinaryAchievement(Ids.BodyDoubleId).Unlock();
		Social.GetBinaryAchievement(Ids.CrownstealerId).Unlock();
		Social.GetIncrementalAchievement(Ids.EnjoyId).AddProgress(1);
		Social.GetIncrementalAchievement(Ids.PickupId).AddProgress(2);
		// The background sync runs once refused, then once accepted; each next upload starts from the answer before it.
		foreach (bool refuse in new[] { true, false })
		{
			PlayGameServices.Refuse = refuse;
			Engine.Run(61);
			while (PlayGameServices.Unanswered.Count > 0) PlayGameServices.Answer();
		}
		// Each request was sent exactly once despite the refused first round: one score per board,
		// two unlocks, and steps 1 and 2 not doubled.
		Assert.Equal(Social.Leaderboards.Count, PlayGameServices.Scores.Count);
		Assert.Equal(2, PlayGameServices.UnlockedAchievements.Count);
		Assert.Equal(new[] { 1, 2 }, new[] { PlayGameServices.AchievementSteps[Ids.EnjoyId], PlayGameServices.AchievementSteps[Ids.PickupId] });
	}

	[Fact]
	public void ServiceScreensOpenFromTheirButtonsAfterSigningIn()
	{
		Start(Android);
		Scenes.Open("HighscoreScene");
		Engine.Run(1);
		// A opens achievements and M the placeholder board, signing in first. The views are
		// recorded in that order.
		Press(KeyCode.A);
		Press(KeyCode.M);
		Assert.Equal(new[] { "achievements", "leaderboard " + GoogleBoard }, PlayGameServices.ShownViews);
	}

	[Fact]
	public void ARefusedSignInFromTheAchievementsButtonIsNotAnsweredAtTheNextSignIn()
	{
		Start(Amazon);
		Scenes.Open("HighscoreScene");
		Engine.Run(1);
		GameCircleSocial.Refuse = true;
		Press(KeyCode.A);
		GameCircleSocial.Refuse = false;
		Press(KeyCode.I);
		Assert.True(Social.LocalUser.IsAuthenticated);
		Assert.Empty(GameCircleSocial.ShownViews);
	}

	// ---- 3. leaderboards

	[Theory]
	[InlineData(Android)]
	[InlineData(Amazon)]
	public void TheScoreIsReportedAndTheBoardShowsItUnderTheScoreToBeat(string model)
	{
		Start(model, 100000);
		Authenticate();
		string toBeat = null;
		PlayLevel(() => toBeat = Text("HUD/ScoreToBeatText"));
		long score = GameObject.Find("Statistics").GetComponent<StatisticsScript>().score;
		// The rival's 100000 is shown as "100 000" in the HUD while the level plays.
		Assert.Equal("100 000", toBeat);
		// Amazon keys the player's score by name "AmazonPlayer", and Google by player id
		// "gpg-player".
		Assert.Equal(score, model == Amazon ? GameCircleSocial.Scores[AmazonBoard]["AmazonPlayer"] : PlayGameServices.Scores.Single(x => x.playerId == "gpg-player").value);

		Scenes.Open("LeaderboardStatisticsScene");
		Engine.Frame();
		// The rival ranks first and the player second. Only two rows show, and the no-scores text
		// is hidden.
		Assert.Equal(new[] { "1.", "Rival", "100 000" }, new[] { Text("Leaderboard/Row1/RankText"), Text("Leaderboard/Row1/NameText"), Text("Leaderboard/Row1/ScoreText") });
		Assert.Equal(new[] { "2.", Social.LocalUser.Name, Util.FormatScore(score) }, new[] { Text("Leaderboard/Row2/RankText"), Text("Leaderboard/Row2/NameText"), Text("Leaderboard/Row2/ScoreText") });
		Assert.False(Child("Leaderboard/Row3").activeSelf);
		Assert.False(Child("Leaderboard/NoScores").activeSelf);
	}

	[Fact]
	public void WithoutScoresTheBoardSaysSoAndThereIsNoScoreToBeat()
	{
		Start(Android);
		Scenes.Open("HighscoreScene");
		Engine.Frame();
		// With no scores, only the NoScores text shows, and the game scene has no score-to-beat
		// notification.
		Assert.True(Child("Leaderboard/NoScores").activeSelf);
		Assert.False(Child("Leaderboard/Row1").activeSelf);
		Scenes.Open("GameScene");
		Engine.Frame();
		Assert.Null(GameObject.Find("ScoreToBeatNotification"));
	}

	// ---- 4. kings

	[Theory]
	[InlineData(Android)]
	[InlineData(Amazon)]
	public void BeatingTheKingShowsTheCrownAndStealsIt(string model)
	{
		Start(model, 1000);
		Authenticate();
		string board = model == Amazon ? AmazonBoard : GoogleBoard;
		string rival = model == Amazon ? "Rival" : "rival-id";
		// The seeded rival is king right after sign-in.
		Assert.Equal(rival, Kings.GetKingId(board));

		bool crown = false;
		// The crown is read during play, once the player's score has passed the rival's.
		PlayLevel(() => crown = GameObject.Find("KingIndicator").GetComponent<MeshRenderer>().enabled);
		Assert.True(crown);
		Assert.Equal(Social.LocalUser.Id, Kings.GetKingId(board));
		// The crown achievements go out at the next sync. Kingslayer's one step shows as 20.0 on
		// Amazon.
		Engine.Run(61);
		if (model == Android)
		{
			Assert.Contains(Ids.CrownstealerId, PlayGameServices.UnlockedAchievements);
			Assert.Equal(1, PlayGameServices.AchievementSteps[Ids.KingslayerId]);
		}
		else
		{
			Assert.Equal(100.0, GameCircleSocial.Achievements["sizedoesmatter_achievements_crownstealer"]);
			Assert.Equal(20.0, GameCircleSocial.Achievements["sizedoesmatter_achievements_kingslayer"]);
		}
	}

	[Theory]
	[InlineData(Android)]
	[InlineData(Amazon)]
	public void ASignedOutPlayCrownsThePlayerAtTheSignInWithoutACrownAchievement(string model)
	{
		Start(model);
		Scenes.Open("HighscoreScene");
		PlayLevel();
		Scenes.Open("HighscoreScene");
		Press(KeyCode.I);
		Engine.Run(61);
		Assert.Equal(Social.LocalUser.Id, Kings.GetKingId(model == Amazon ? AmazonBoard : GoogleBoard));
		Scenes.Open("HighscoreScene");
		Engine.Frame();
		Assert.Equal(Social.LocalUser.Name, PlaceholderKingEntry().FindInChildren("NameText").GetComponent<TextMesh>().text);
		// A crown gained at sign-in unlocks crownstealer on neither service.
		Assert.DoesNotContain(Ids.CrownstealerId, PlayGameServices.UnlockedAchievements);
		Assert.False(GameCircleSocial.Achievements.ContainsKey("sizedoesmatter_achievements_crownstealer"));
	}

	[Fact]
	public void KingsAreKeptInThePrefsAndShownInTheMenusUntilSeen()
	{
		Start(Android, 1000);
		Authenticate();
		Engine.Pause(true);
		// With the KingManager destroyed, the menu's king entry and new-king look must come from
		// what is kept in the prefs.
		Object.Destroy(GameObject.Find("KingManager"));
		Scenes.Open("HighscoreScene");
		Engine.Frame();
		GameObject entry = PlaceholderKingEntry();
		Assert.Equal("Rival", entry.FindInChildren("NameText").GetComponent<TextMesh>().text);
		// An unseen king shows the NewKing material on the button and icon, and the button pulses.
		Assert.Equal("NewKing", GameObject.Find("KingButton").renderer.material.name);
		Assert.True(GameObject.Find("KingButton").GetComponent<SizePulse>().enabled);
		Assert.Equal("NewKing", entry.FindInChildren("KingIcon").renderer.material.name);

		Scenes.Open("LeaderboardStatisticsScene");
		// Opening the leaderboard statistics scene marks the king as seen.
		Assert.False(Kings.HasNewKing);
	}

	[Fact]
	public void ASeenKingIconGoesBackToItsOwnLookWhateverThePulsesPhase()
	{
		Start(Android, 1000);
		Authenticate();
		Scenes.Open("HighscoreScene");
		// A third of a second into the pulse, so the icon's scale is away from rest before the
		// king is cleared.
		Engine.Run(0.3f);
		GameObject icon = PlaceholderKingEntry().FindInChildren("KingIcon");
		Assert.Equal("NewKing", icon.renderer.material.name);
		Object.Destroy(GameObject.Find("ClearKings"));
		Engine.Frame();
		// Once cleared, the icon drops the NewKing material and its scale returns to one, whatever
		// the phase.
		Assert.Equal(new object[] { false, Vector3.one }, new object[] { icon.renderer.material.name == "NewKing", icon.transform.localScale });
	}

	// ---- 6. LocalSocial

	[Fact]
	public void LocalSocialKeepsScoresForTheLocalUserInThePrefs()
	{
		Scenes.Reset();
		var social = new LocalSocial();
		social.RegisterLeaderboard("board");
		social.RegisterIncrementalAchievement("steps", 10);
		bool? changed = null;
		social.LocalUser.AuthenticatedChanged += x => changed = x;
		// Authenticating the local user raises AuthenticatedChanged with true.
		social.LocalUser.Authenticate(x => { });
		Assert.True(changed);
		social.GetLeaderboard("board").AddScore(5);
		social.GetLeaderboard("board").AddScore(9);
		social.GetIncrementalAchievement("steps").AddProgress(3);
		social.Store();

		var restored = new LocalSocial();
		restored.RegisterLeaderboard("board");
		// A new instance reads the stored scores back from the prefs, highest first: 9, then 5.
		Assert.Equal(new long[] { 9, 5 }, restored.GetLeaderboard("board").GetEntries().Select(x => x.Score));
		IUser user = null;
		restored.GetUser(restored.GetLeaderboard("board").GetEntries()[0].UserId, x => user = x);
		Assert.Equal("You", user.Name);
		// The local service has no achievements screen and throws instead.
		Assert.Throws<System.NotSupportedException>(() => restored.ShowAchievementsUI());
	}
}
