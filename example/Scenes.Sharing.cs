using UnityEngine;

/// <summary>
/// The statistics screen: the share buttons (post to Facebook or Twitter, the share panel, the
/// sign-in buttons) and the session's sharers.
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
		SharePostPanel(screen);
		ShareButtonsPanel(screen);
		SignInButton<FacebookSharerAuthenticateButton>("FacebookSignInButton", screen, ShareKeys.FacebookSignIn);
		SignInButton<TwitterSharerAuthenticateButton>("TwitterSignInButton", screen, ShareKeys.TwitterSignIn);
		Obj("ReportStatistics").AddComponent<ReportStatistics>();
		StatisticsContinue();
	}

	static MeshButtonScript Button(string name, GameObject parent, KeyCode shortcut)
	{
		GameObject go = Obj(name, parent);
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

		PostButton<FacebookPostStatisticsActivated>("FacebookPostButton", panel, ShareKeys.FacebookPost, warp, shake);
		PostButton<TwitterPostStatisticsActivated>("TwitterPostButton", panel, ShareKeys.TwitterPost, warp, shake);
	}

	static void PostButton<T>(string name, GameObject panel, KeyCode shortcut, WarpScript warp, ShakeScript shake) where T : MonoBehaviour
	{
		MeshButtonScript button = Button(name, panel, shortcut);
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
		GameObject panel = Obj("ShareButtons", screen);
		var manager = panel.AddComponent<ShareButtonsManager>();
		manager.facebookButton = NetworkButton("FacebookButton", panel, ShareKeys.PanelFacebook, "share-panel-facebook");
		manager.twitterButton = NetworkButton("TwitterButton", panel, ShareKeys.PanelTwitter, "share-panel-twitter");
		manager.loginButton = Obj("LoginButton", panel);
		Button("ButtonBox", manager.loginButton, ShareKeys.PanelLogin);
		manager.shareButton = Obj("ShareButton", panel);
		Button("ButtonBox", manager.shareButton, ShareKeys.PanelShare);
		manager.statusText = Obj("StatusText", panel);
		manager.statusText.AddComponent<TextMesh>();
		manager.statusText.AddComponent<TextTyperScript>();
	}

	static GameObject NetworkButton(string name, GameObject panel, KeyCode shortcut, string eventId)
	{
		GameObject button = Button(name, panel, shortcut).gameObject;
		button.AddComponent<ReportKissmetricsEventActivated>().eventId = eventId;
		Obj("Outline", button).AddComponent<MeshRenderer>();
		return button;
	}

	static void SignInButton<T>(string name, GameObject screen, KeyCode shortcut) where T : MonoBehaviour
	{
		GameObject button = Button(name, screen, shortcut).gameObject;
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
