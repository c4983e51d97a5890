/*
 * Drives the game frame by frame from boot to the statistics screen, then checks sharing,
 * analytics, stored crash reports and the rating prompt through what the plugin classes record and
 * what Debug logs. Each test starts from ResetServices, so the engine and plugin statics begin
 * equal. PlayToStatistics boots and plays until the statistics scene is loaded. Press queues one
 * key and runs one frame. Analytics calls are never fetched: WWW logs each non-file address as
 * "WWW " plus the address. Reports reads those log lines back by the tracker prefix and an event
 * id.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SharingTests
{
	/// <summary>
	/// The logged prefix of every analytics request, up to and including the event name parameter,
	/// so the event id follows it directly.
	/// </summary>
	const string Tracker = "WWW https://trk.kissmetrics.com/e?_k=placeholder-key&_p=0123456789abcdef&_n=";

	static void ResetServices()
	{
		// Resets the engine and each plugin class, and registers Scenes.Load as the scene loader,
		// so no Refuse flag, post or prompt count leaks from an earlier test.
		Scenes.Reset();
		Debug.Quiet = true;
	}

	/// <summary>Plays the placeholder level from boot (the player crashes through it) to the statistics screen.</summary>
	static StatisticsScript PlayToStatistics(int optOutMetrics = 0)
	{
		ResetServices();
		// Written before boot, so the first report already sees the value;
		// OptedOutPlayerIsNeverReported depends on that order.
		PlayerPrefs.SetInt("OptOutMetrics", optOutMetrics);
		Scenes.Open("BootScene");
		// The 9000-frame bound makes a level that never ends fail at the assert below instead of
		// hanging the run. The two extra seconds let the statistics scene's start-up work finish
		// before it is inspected.
		for (int i = 0; i < 60 * 150 && Application.loadedLevelName != "StatisticsScene"; i++) Engine.Frame();
		Engine.Run(2f);
		Assert.Equal("StatisticsScene", Application.loadedLevelName);
		return GameObject.Find("Statistics").GetComponent<StatisticsScript>();
	}

	static void Press(KeyCode key)
	{
		// Exactly one frame follows the key. Tests that need a later frame, such as a shake after
		// a refusal, call Engine.Frame again themselves.
		Input.Press(key);
		Engine.Frame();
	}

	static string[] Reports(string eventId)
	{
		// A prefix match: "posted-" finds both networks' posts. The trailing "&" in
		// "crash-placeholder&" or "level-clear&" keeps out event ids that only begin with those
		// words.
		return Debug.Logged.Where(line => line.StartsWith(Tracker + eventId)).ToArray();
	}

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static GameObject Panel { get { return GameObject.Find("SharePanel"); } }

	static int Posts(string network)
	{
		// Any network other than "facebook" is taken as Twitter here and in the three helpers
		// below.
		return network == "facebook" ? FacebookCombo.Posts.Count : TwitterCombo.Posts.Count;
	}

	static void Refuse(string network, bool refuse)
	{
		if (network == "facebook") FacebookCombo.Refuse = refuse; else TwitterCombo.Refuse = refuse;
	}

	static KeyCode PostKey(string network)
	{
		return network == "facebook" ? Scenes.ShareKeys.FacebookPost : Scenes.ShareKeys.TwitterPost;
	}

	static KeyCode SignInKey(string network)
	{
		return network == "facebook" ? Scenes.ShareKeys.FacebookSignIn : Scenes.ShareKeys.TwitterSignIn;
	}

	static AudioSource PostButtonAudio(string network)
	{
		return Find<AudioSource>(network == "facebook" ? "FacebookPostButton" : "TwitterPostButton");
	}

	// ---- 1. sharing a result

	[Theory]
	[InlineData("facebook", "Just got {0} points on Placeholder by Placeholder Artist (Tweet @placeholder). #sizedoesmattergame #placeholder",
		"Just+got+{0}+points+on+Placeholder+by+Placeholder+Artist+%28Tweet+%40placeholder%29.+%23sizedoesmattergame+%23placeholder")]
	[InlineData("twitter", "Just got {0} points on Placeholder by Placeholder Artist (@placeholder). #sizedoesmattergame #placeholder",
		"Just+got+{0}+points+on+Placeholder+by+Placeholder+Artist+%28%40placeholder%29.+%23sizedoesmattergame+%23placeholder")]
	public void PostButtonSignsInPostsTheResultReportsItAndCloses(string network, string status, string escaped)
	{
		string score = Util.FormatScore(PlayToStatistics().score);
		Press(PostKey(network));

		Assert.Equal(new[] { string.Format(status, score) }, network == "facebook" ? FacebookCombo.Posts : TwitterCombo.Posts);
		Assert.Equal(new[] { Tracker + "posted-" + network + "&status=" + string.Format(escaped, score.Replace(' ', '+')) }, Reports("posted-"));
		// WarpingOut shows that a successful post starts closing the panel.
		Assert.Equal(WarpScript.WarpState.WarpingOut, Panel.GetComponent<WarpScript>().State);
		Assert.Equal(new[] { "ShareSuccess" }, PostButtonAudio(network).PlayedOneShots.Select(c => c.name));
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Theory]
	[InlineData("facebook")]
	[InlineData("twitter")]
	public void RefusedSignInShakesSidewaysAndThePressCanBeRetried(string network)
	{
		PlayToStatistics();
		// The resting position is read before the refused press, so the shake shows up as a
		// difference from it.
		Vector3 rest = Panel.transform.localPosition;
		Refuse(network, true);
		Press(PostKey(network));
		// The extra frame lets the refused sign-in move the panel before it is measured.
		Engine.Frame();

		Assert.Equal(0, Posts(network));
		Assert.Empty(Reports("posted-"));
		// The sign-in shake is sideways only: x moves from rest and y stays.
		Assert.NotEqual(rest.x, Panel.transform.localPosition.x);
		Assert.Equal(rest.y, Panel.transform.localPosition.y);
		Assert.Equal(WarpScript.WarpState.Open, Panel.GetComponent<WarpScript>().State);

		Refuse(network, false);
		Press(PostKey(network));
		Assert.Equal(1, Posts(network));
		Assert.Single(Reports("posted-" + network));
	}

	[Theory]
	[InlineData("facebook")]
	[InlineData("twitter")]
	public void RefusedPostIsNotReportedAndLeavesThePanelOpen(string network)
	{
		PlayToStatistics();
		// Signing in first makes the post, not the sign-in, the step that is refused.
		Press(SignInKey(network));
		Refuse(network, true);
		Vector3 rest = Panel.transform.localPosition;
		Press(PostKey(network));
		Engine.Frame();

		Assert.Equal(0, Posts(network));
		Assert.Empty(Reports("posted-"));
		Assert.Empty(PostButtonAudio(network).PlayedOneShots);
		Assert.Equal(WarpScript.WarpState.Open, Panel.GetComponent<WarpScript>().State);
		// Facebook shakes on both axes for a failed post; the Twitter button only lets it be retried.
		if (network == "facebook") Assert.NotEqual(rest.y, Panel.transform.localPosition.y);

		Refuse(network, false);
		Press(PostKey(network));
		Assert.Equal(1, Posts(network));
		Assert.Single(Reports("posted-" + network));
	}

	[Theory]
	[InlineData("facebook")]
	[InlineData("twitter")]
	public void SignInButtonSignsInAndOutAndSwitchesItsLabel(string network)
	{
		PlayToStatistics();
		string button = network == "facebook" ? "FacebookSignInButton" : "TwitterSignInButton";
		// The label's text id, not its shown text, is compared, so the language setting does not
		// matter.
		var label = GameObject.Find(button).FindInChildren("Label").GetComponent<SetTextMultiLanguage>();
		System.Func<bool> signedIn = () => network == "facebook" ? FacebookCombo.isSessionValid() : TwitterCombo.isLoggedIn();
		Assert.Equal("SignIn", label.TextId);

		Press(SignInKey(network));
		Assert.True(signedIn());
		Assert.Equal("SignOut", label.TextId);

		Press(SignInKey(network));
		Assert.False(signedIn());
		Assert.Equal("SignIn", label.TextId);
	}

	[Fact]
	public void SharerManagerKeepsTheSharersAndTheSignInForTheSession()
	{
		PlayToStatistics();
		var manager = Find<SharerManager>("SharerManager");
		ISharer facebook = manager.FacebookSharer, twitter = manager.TwitterSharer;
		Press(Scenes.ShareKeys.FacebookSignIn);
		Press(Scenes.ShareKeys.TwitterSignIn);

		// A second load of the statistics scene. The same SharerManager instance and the same
		// sharers are found again, so they survive the load. The Facebook label still reads
		// SignOut and a Twitter post needs no new sign-in.
		Scenes.Open("StatisticsScene");
		Engine.Run(1f);
		Assert.Same(manager, Find<SharerManager>("SharerManager"));
		Assert.Same(facebook, manager.FacebookSharer);
		Assert.Same(twitter, manager.TwitterSharer);
		Assert.Equal("SignOut", GameObject.Find("FacebookSignInButton").FindInChildren("Label").GetComponent<SetTextMultiLanguage>().TextId);
		Press(Scenes.ShareKeys.TwitterPost);
		Assert.Single(TwitterCombo.Posts);
	}

	[Fact]
	public void SharePanelLogsInAndSharesOnEachNetworkOnce()
	{
		StatisticsScript result = PlayToStatistics();
		var panel = GameObject.Find("ShareButtons");
		var status = panel.FindInChildren("StatusText").GetComponent<TextTyperScript>();
		GameObject login = panel.FindInChildren("LoginButton"), share = panel.FindInChildren("ShareButton");
		// The share panel has its own status text and buttons, separate from the post and sign-in
		// buttons used above.
		Assert.Equal("Share on social media?", status.text);

		Press(Scenes.ShareKeys.PanelFacebook);
		Assert.Equal("Please Login", status.text);
		Assert.True(login.activeSelf);
		Press(Scenes.ShareKeys.PanelLogin);
		Assert.Equal("Share on Facebook?", status.text);
		Assert.True(share.activeSelf);
		Engine.Frame();
		Press(Scenes.ShareKeys.PanelShare);
		Assert.Equal("Shared on Facebook", status.text);
		// The panel's status differs from the Facebook post button's: "Artist(@placeholder)" has
		// no space and no "Tweet".
		Assert.Equal(new[] { "Just got " + Util.FormatScore(result.score) + " points on Placeholder by Placeholder Artist(@placeholder). #sizedoesmattergame #placeholder" }, FacebookCombo.Posts);

		Press(Scenes.ShareKeys.PanelTwitter);
		Assert.Equal("Please Login", status.text);
		Engine.Frame();
		Press(Scenes.ShareKeys.PanelLogin);
		Assert.Equal("Share on Twitter?", status.text);
		Engine.Frame();
		Press(Scenes.ShareKeys.PanelShare);
		Assert.Equal("Shared on Twitter", status.text);
		Assert.Single(TwitterCombo.Posts);
		// Once both networks have been shared on, the share button is hidden.
		Assert.False(share.activeSelf);

		Press(Scenes.ShareKeys.PanelFacebook);
		// Choosing Facebook again only shows that it was shared, and nothing is posted. The choice
		// is still reported, hence two Facebook panel reports against one for Twitter.
		Assert.Equal("Shared on Facebook", status.text);
		Assert.Equal(2, Reports("share-panel-facebook").Length);
		Assert.Single(Reports("share-panel-twitter"));
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Theory]
	[InlineData("facebook", Scenes.ShareKeys.PanelFacebook, "Share on Facebook?")]
	[InlineData("twitter", Scenes.ShareKeys.PanelTwitter, "Share on Twitter?")]
	public void SharePanelKeepsItsShareButtonAfterARefusedPost(string network, KeyCode choose, string prompt)
	{
		PlayToStatistics();
		var panel = GameObject.Find("ShareButtons");
		var status = panel.FindInChildren("StatusText").GetComponent<TextTyperScript>();
		Press(choose);
		Press(Scenes.ShareKeys.PanelLogin);
		// Refuse is set after the login, so only the share step fails.
		Refuse(network, true);
		Press(Scenes.ShareKeys.PanelShare);

		Assert.Equal(0, Posts(network));
		Assert.Equal(prompt, status.text);
		Assert.True(panel.FindInChildren("ShareButton").activeSelf);
		Refuse(network, false);
		Press(Scenes.ShareKeys.PanelShare);
		Assert.Equal(1, Posts(network));
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void SharePanelLogsInToTwitterOnALaterVisit()
	{
		PlayToStatistics();
		// The second load of the statistics scene is the "later visit" that the Twitter login must
		// still work on.
		Scenes.Open("StatisticsScene");
		Engine.Run(1f);
		var status = GameObject.Find("ShareButtons").FindInChildren("StatusText").GetComponent<TextTyperScript>();
		Press(Scenes.ShareKeys.PanelTwitter);
		Press(Scenes.ShareKeys.PanelLogin);
		Assert.Equal("Share on Twitter?", status.text);
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	// ---- 2. analytics

	[Fact]
	public void LevelCrashesClearAndScreensAreReportedUntilThePlayerOptsOut()
	{
		StatisticsScript result = PlayToStatistics();
		// Each crash report carries the layer as an integer and a time with an optional fraction.
		string[] crashes = Reports("crash-placeholder&");
		Assert.NotEmpty(crashes);
		Assert.All(crashes, line => Assert.Matches(@"&_n=crash-placeholder&layer=\d+&time=\d+(\.\d+)?$", line));
		// Exactly one clear report, whose fields equal the statistics script's score, max
		// multiplier and completed layers.
		Assert.Equal(new[] { Tracker + "level-clear&level-hash=placeholder&score=" + result.score + "&max-multiplier=" + result.maxMultiplier + "&layers-completed=" + result.layersCompleted }, Reports("level-clear&"));
		Assert.Single(Reports("view-statistics"));
		Press(Scenes.ShareKeys.PanelTwitter);
		Assert.Single(Reports("share-panel-twitter"));

		// The settings button's write: read at the next report.
		Find<PlayerPrefsManager>("PlayerPrefsManager").SetInt("OptOutMetrics", 1);
		// After the opt-out, the panel choice and the Facebook post still happen but are not
		// reported. The Twitter panel count stays at one and no posted- line appears.
		Press(Scenes.ShareKeys.PanelTwitter);
		Press(Scenes.ShareKeys.FacebookPost);
		Assert.Single(FacebookCombo.Posts);
		Assert.Single(Reports("share-panel-twitter"));
		Assert.Empty(Reports("posted-"));
	}

	[Fact]
	public void OptedOutPlayerIsNeverReported()
	{
		PlayToStatistics(optOutMetrics: 1);
		Press(Scenes.ShareKeys.PanelFacebook);
		Press(Scenes.ShareKeys.FacebookPost);
		Press(Scenes.ShareKeys.TwitterPost);
		Assert.Single(FacebookCombo.Posts);
		Assert.Single(TwitterCombo.Posts);
		// Nothing reaches the tracker when opted out from boot: no WWW line and no "Reporting"
		// line is logged.
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("WWW") || line.StartsWith("Reporting"));
	}

	// ---- 3. crash reports

	[Fact]
	public void StoredCrashReportsAreLoggedOnceAtBootAndCleared()
	{
		ResetServices();
		// Cleared first, so the count logged at boot is only the two reports added here.
		CrashReport.RemoveAll();
		// One fixed time for both reports, so the expected lines can be built from the same
		// value's string form.
		var time = new System.DateTime(2013, 5, 1, 12, 0, 0);
		CrashReport.Add(new CrashReport(time, "first"));
		CrashReport.Add(new CrashReport(time, "second"));
		Scenes.Open("BootScene");
		Engine.Frame();
		Assert.Contains("2 crash report(s) found. ", Debug.Logged);
		// Reports are numbered from 0 in the order they were stored.
		Assert.Equal(new[] { "Error: Crash #0 at " + time + ": first", "Error: Crash #1 at " + time + ": second" }, Debug.Logged.Where(line => line.StartsWith("Error: Crash")));
		Assert.Empty(CrashReport.reports);

		Scenes.Open("BootScene");
		Engine.Frame();
		// The first boot cleared the store, so the second finds none and the error lines stay at
		// two.
		Assert.Contains("0 crash report(s) found. ", Debug.Logged);
		Assert.Equal(2, Debug.Logged.Count(line => line.StartsWith("Error: Crash")));
	}

	// ---- 4. the rating prompt

	[Fact]
	public void FirstResultEverPromptsForARating()
	{
		PlayToStatistics();
		// The first result ever prompts once, and the game records that first play in the prefs.
		Assert.Equal(1, UniRate.Prompts);
		Assert.True(PlayerPrefs.HasKey("UniRateFirstPlay"));
	}

	[Fact]
	public void PromptComesEveryFiveResultsThenEveryTwentyAfterADeclineAndNeverAfterRating()
	{
		ResetServices();
		Scenes.Open("BootScene");
		// Only GameScene is needed here: results are fed straight into the statistics script
		// rather than played. The wait is bounded at 600 frames.
		for (int i = 0; i < 60 * 10 && Application.loadedLevelName != "GameScene"; i++) Engine.Frame();
		var statistics = Find<StatisticsScript>("Statistics");
		System.Action<int> results = count => {
			// As LeaveOnLevelCleared does at a level's end.
			for (int i = 0; i < count; i++) statistics.Load(Scenes.PlaceholderLevel, 100, 1, 50, 2);
		};

		// The first result finds no network: no prompt, and it is not counted.
		Application.internetReachability = NetworkReachability.NotReachable;
		// Offline, PromptIfNetworkAvailable returns before counting a prompt, and this result does
		// not count toward the five.
		results(1);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Assert.Equal(0, UniRate.Prompts);
		results(4);
		Assert.Equal(0, UniRate.Prompts);
		// The fifth counted result prompts. With Refuse set, that prompt is declined, which moves
		// the interval to twenty.
		UniRate.Refuse = true;
		results(1);
		Assert.Equal(1, UniRate.Prompts);

		UniRate.Refuse = false;
		// Nineteen more results bring no prompt, and the twentieth after the decline prompts.
		// Refuse is now off, so that prompt rates.
		results(19);
		Assert.Equal(1, UniRate.Prompts);
		results(1);
		Assert.Equal(2, UniRate.Prompts);
		// After rating, forty more results bring no prompt at all.
		results(40);
		Assert.Equal(2, UniRate.Prompts);
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}
}
