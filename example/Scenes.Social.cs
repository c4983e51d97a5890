using System.Linq;
using UnityEngine;

/// <summary>
/// The social scenes: sign-in (AuthenticateScene), the kings, a level's board and the sign-in buttons (HighscoreScene) and
/// the leaderboard after a level (LeaderboardStatisticsScene).
/// </summary>
public static partial class Scenes
{
	/// <summary>The levels the managers register: the pack's levels and the placeholder level.</summary>
	public static LevelPack PlaceholderPack
	{
		get { return new LevelPack { name = "Placeholder", levels = PackLevels().Concat(new[] { PlaceholderLevel }).ToArray() }; }
	}

	/// <summary>The managers, and the prefs that boot keeps when the scene is opened first.</summary>
	static void SocialManagers()
	{
		if (!Kept("PlayerPrefsManager")) Obj("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		Managers();
	}

	static void AuthenticateScene()
	{
		SocialManagers();
		Obj("Authenticator").AddComponent<Authenticator>();
		GameObject skip = Button("SkipButton", KeyCode.Escape);
		skip.AddComponent<SkipButton>();
	}

	/// <summary>The kings of every level, the board the menus chose, the sign-in buttons and the achievements button.</summary>
	static void HighscoreScene()
	{
		SocialManagers();
		if (!Kept("LevelPack")) Obj("LevelPack").AddComponent<LevelPackProvider>().levelPack = PlaceholderPack;
		if (!Kept("LeaderboardSettings")) Obj("LeaderboardSettings").AddComponent<LeaderboardSettings>().levelInfo = PlaceholderLevel;
		LeaderboardPanel(false);

		GameObject kingButton = Obj("KingButton");
		kingButton.AddComponent<MeshRenderer>();
		kingButton.AddComponent<SizePulse>();
		kingButton.AddComponent<KingButton>().newKingMaterial = Material("NewKing");

		GameObject scrollArea = Button("ScrollArea", KeyCode.None);
		var scrollBar = Obj("ScrollBar").AddComponent<ScrollBarScript>();
		scrollBar.center = Obj("Center", scrollBar.gameObject);
		scrollBar.scrollArea = scrollArea;
		var kings = Obj("KingList").AddComponent<KingListGenerator>();
		kings.scrollBar = scrollBar;
		kings.kingEntryPrefab = KingEntryPrefab();
		Obj("ClearKings").AddComponent<ClearKingsDestroy>();

		GameObject signIn = Button("SignInButton", KeyCode.I);
		var signInButton = signIn.AddComponent<SignInButton>();
		signInButton.meshButton = signIn.GetComponent<MeshButtonScript>();
		signInButton.warp = Warp(signIn);
		GameObject signOut = Button("SignOutButton", KeyCode.O);
		var signOutButton = signOut.AddComponent<SignOutButton>();
		signOutButton.meshButton = signOut.GetComponent<MeshButtonScript>();
		signOutButton.warp = Warp(signOut);
		GameObject status = Obj("SignInStatus");
		status.AddComponent<TextMesh>();
		status.AddComponent<SignInStatus>().warp = Warp(status);

		Button("AchievementsButton", KeyCode.A).AddComponent<ShowAchievementsUIActivated>();
	}

	/// <summary>The board of the level just played.</summary>
	static void LeaderboardStatisticsScene()
	{
		SocialManagers();
		LeaderboardPanel(true);
	}

	/// <summary>
	/// A level's board: rank, name and score rows, "no scores", and the button to the service's
	/// board; the level is the one last played or the one the menus chose.
	/// </summary>
	static LeaderboardPopulator LeaderboardPanel(bool useStatistics)
	{
		GameObject board = Obj("Leaderboard");
		var populator = board.AddComponent<LeaderboardPopulator>();
		populator.useLeaderboardSettings = !useStatistics;
		populator.useStatistics = useStatistics;
		populator.titleText = Obj("TitleText", board).AddComponent<TextMesh>();
		populator.rows = new GameObject[3];
		for (int i = 0; i < populator.rows.Length; i++)
		{
			GameObject row = Obj("Row" + (i + 1), board);
			foreach (string text in new[] { "RankText", "NameText", "ScoreText" })
				Obj(text, row).AddComponent<TextMesh>();
			populator.rows[i] = row;
		}
		populator.noScores = Obj("NoScores", board);
		populator.moreButton = Button("MoreButton", KeyCode.M).AddComponent<ShowLeaderboardUIActivated>();
		return populator;
	}

	/// <summary>One level's king: its name, the level's name, the new-king icon and a button to the level.</summary>
	static GameObject KingEntryPrefab()
	{
		GameObject entry = Prefab("KingEntry");
		Prefab("NameText", entry).AddComponent<TextMesh>().gameObject.AddComponent<KingText>();
		Prefab("LevelText", entry).AddComponent<TextMesh>();
		GameObject icon = Prefab("KingIcon", entry);
		icon.AddComponent<MeshRenderer>();
		icon.AddComponent<SizePulse>();
		icon.AddComponent<KingIcon>().newKingMaterial = Material("NewKing");
		GameObject button = Prefab("Button", entry);
		button.AddComponent<MeshRenderer>();
		button.AddComponent<MeshButtonScript>();
		button.AddComponent<EnterLevelPackActivated>();
		return entry;
	}

	/// <summary>A panel its script opens and closes.</summary>
	static WarpScript Warp(GameObject panel)
	{
		var warp = panel.AddComponent<WarpScript>();
		warp.openOnAwake = false;
		return warp;
	}

	/// <summary>A scene button pressed by its shortcut key.</summary>
	static GameObject Button(string name, KeyCode shortcut)
	{
		GameObject button = Obj(name);
		button.AddComponent<MeshRenderer>();
		button.AddComponent<MeshButtonScript>().shortcut = shortcut;
		return button;
	}
}
