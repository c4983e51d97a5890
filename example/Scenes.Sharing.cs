using UnityEngine;

/// <summary>
/// The statistics screen: the played result, the share buttons (post to Facebook or Twitter, the
/// share panel, the sign-in buttons) and the session's sharers.
/// </summary>
public static partial class Scenes
{
	/// <summary>The shortcuts of the statistics screen's share buttons.</summary>
	public static class ShareKeys
	{
		public const KeyCode FacebookPost = KeyCode.F, TwitterPost = KeyCode.T;
		public const KeyCode PanelFacebook = KeyCode.Alpha1, PanelTwitter = KeyCode.Alpha2, PanelLogin = KeyCode.L, PanelShare = KeyCode.S;
		public const KeyCode FacebookSignIn = KeyCode.Alpha3, TwitterSignIn = KeyCode.Alpha4;
	}

	static void StatisticsScene()
	{
		// Built first: the share buttons read the sharers in their Awake.
		if (!Kept("SharerManager"))
		{
			var sharers = Obj("SharerManager").AddComponent<SharerManager>();
			sharers.twitterConsumerKey = "placeholder-consumer-key";
			sharers.twitterConsumerSecret = "placeholder-consumer-secret";
		}
		GameObject screen = Obj("StatisticsScreen");
		screen.AddComponent<ReportKissmetricsEventStart>().eventId = "view-statistics";
		Results(screen);
		SharePostPanel(screen);
		ShareButtonsPanel(screen);
		SignInButton<FacebookSharerAuthenticateButton>("FacebookSignInButton", screen, ShareKeys.FacebookSignIn, new Vector3(-6, -3, 0));
		SignInButton<TwitterSharerAuthenticateButton>("TwitterSignInButton", screen, ShareKeys.TwitterSignIn, new Vector3(6, -3, 0));
		Obj("ReportStatistics").AddComponent<ReportStatistics>();
		StatisticsContinue();
	}

	/// <summary>
	/// The played result counted up from the Statistics: the score, the layers completed, the
	/// perfect percentage with its bar and the maximum multiplier.
	/// </summary>
	static void Results(GameObject screen)
	{
		GameObject score = Obj("ScoreCount", screen);
		score.AddComponent<TextMesh>();
		score.AddComponent<ScoreTextCountScript>();
		score.AddComponent<SetCountScoreScript>();
		Count<SetCountLayersCompleted>("LayersCount", screen);
		Count<SetCountPerfectScript>("PerfectCount", screen);
		Count<SetCountMaxMultiplierScript>("MaxMultiplierCount", screen);
		GameObject bar = Obj("PerfectBar", screen);
		GameObject emitter = Obj("PerfectBarEmitter", screen);
		emitter.AddComponent<ParticleSystem>();
		bar.AddComponent<BarScript>().emitter = emitter;
		bar.AddComponent<SetPortionPerfectScript>();
	}

	static void Count<T>(string name, GameObject screen) where T : MonoBehaviour
	{
		GameObject text = Obj(name, screen);
		text.AddComponent<TextMesh>();
		var count = text.AddComponent<TextCountScript>();
		count.prefixId = count.suffixId = "";
		text.AddComponent<T>();
	}

	static MeshButtonScript Button(string name, GameObject parent, KeyCode shortcut, Vector3 position)
	{
		GameObject go = Obj(name, parent);
		go.transform.localPosition = position;
		go.AddComponent<MeshRenderer>();
		var button = go.AddComponent<MeshButtonScript>();
		button.shortcut = shortcut;
		return button;
	}

	/// <summary>The panel that posts the result: it warps closed on a post and shakes on a failure.</summary>
	static void SharePostPanel(GameObject screen)
	{
		GameObject panel = Obj("SharePanel", screen);
		var warp = panel.AddComponent<WarpScript>();
		var shake = panel.AddComponent<ShakeScript>();

		PostButton<FacebookPostStatisticsActivated>("FacebookPostButton", panel, ShareKeys.FacebookPost, new Vector3(-2, -1, 0), warp, shake);
		PostButton<TwitterPostStatisticsActivated>("TwitterPostButton", panel, ShareKeys.TwitterPost, new Vector3(2, -1, 0), warp, shake);
	}

	static void PostButton<T>(string name, GameObject panel, KeyCode shortcut, Vector3 position, WarpScript warp, ShakeScript shake) where T : MonoBehaviour
	{
		MeshButtonScript button = Button(name, panel, shortcut, position);
		button.gameObject.AddComponent<AudioSource>().playOnAwake = false;
		// Both post buttons hold the same inspector fields.
		dynamic post = button.gameObject.AddComponent<T>();
		post.meshButton = button;
		post.warp = warp;
		post.shake = shake;
		post.successSound = Clip("ShareSuccess", 0.5f);
	}

	/// <summary>The share panel: choose a network, log in, share.</summary>
	static void ShareButtonsPanel(GameObject screen)
	{
		// The status line is built before the panel, so that its typer's Start (which clears it)
		// runs before the manager's Start types the prompt.
		GameObject status = Obj("StatusText");
		status.AddComponent<TextMesh>();
		status.AddComponent<TextTyperScript>();
		GameObject panel = Obj("ShareButtons", screen);
		status.transform.SetParentLocal(panel.transform);
		var manager = panel.AddComponent<ShareButtonsManager>();
		manager.facebookButton = NetworkButton("FacebookButton", panel, ShareKeys.PanelFacebook, new Vector3(-2, -3, 0), "share-panel-facebook");
		manager.twitterButton = NetworkButton("TwitterButton", panel, ShareKeys.PanelTwitter, new Vector3(2, -3, 0), "share-panel-twitter");
		manager.loginButton = Obj("LoginButton", panel);
		Button("ButtonBox", manager.loginButton, ShareKeys.PanelLogin, new Vector3(-1, -5, 0));
		manager.shareButton = Obj("ShareButton", panel);
		Button("ButtonBox", manager.shareButton, ShareKeys.PanelShare, new Vector3(1, -5, 0));
		manager.statusText = status;
	}

	static GameObject NetworkButton(string name, GameObject panel, KeyCode shortcut, Vector3 position, string eventId)
	{
		GameObject button = Button(name, panel, shortcut, position).gameObject;
		button.AddComponent<ReportKissmetricsEventActivated>().eventId = eventId;
		Obj("Outline", button).AddComponent<MeshRenderer>();
		return button;
	}

	static void SignInButton<T>(string name, GameObject screen, KeyCode shortcut, Vector3 position) where T : MonoBehaviour
	{
		GameObject button = Button(name, screen, shortcut, position).gameObject;
		GameObject label = Obj("Label", button);
		label.AddComponent<MeshRenderer>();
		label.AddComponent<TextMesh>();
		var text = label.AddComponent<SetTextMultiLanguage>();
		text.materialSimpleCharset = text.materialFullCharset = text.materialExtraCharset = Material("Text");
		T script = button.AddComponent<T>();
		var facebook = script as FacebookSharerAuthenticateButton;
		if (facebook != null) { facebook.text = text; facebook.textIdSignIn = "SignIn"; facebook.textIdSignOut = "SignOut"; }
		var twitter = script as TwitterSharerAuthenticateButton;
		if (twitter != null) { twitter.text = text; twitter.textIdSignIn = "SignIn"; twitter.textIdSignOut = "SignOut"; }
	}
}
