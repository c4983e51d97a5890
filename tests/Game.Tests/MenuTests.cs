using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : System.IDisposable
{
	// The sign-in stand-in's handlers are static: drop this run's, so that no later test meets them.
	public void Dispose()
	{
		Scenes.Reset();
		PlayGameServices.Reset();
	}

	static void Open(string scene)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		PlayGameServices.Reset();
		Scenes.Open(scene);
		Engine.Frame();
	}

	static Vector2 Screen(Vector3 world)
	{
		Vector3 p = GameObject.Find("Camera").camera.WorldToScreenPoint(world);
		return new Vector2(p.x, p.y);
	}

	static void Touch(Vector3 world, TouchPhase phase)
	{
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
		for (int i = 0; i < seconds * 60 && Application.loadedLevelName != scene; i++) Engine.Frame();
		Engine.Frame();
		Assert.Equal(scene, Application.loadedLevelName);
	}

	static void NoExceptions()
	{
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
		RunUntilLoaded("AuthenticateScene");

		Open("HomeScene");
		PlayGameServices.authenticate();
		Tap("Play");
		RunUntilLoaded("LevelPackScene");
		NoExceptions();
	}

	[Theory]
	[InlineData(KeyCode.E, "LevelPackScene")]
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
		Assert.Equal("pack-2", Get<LevelFocusedScript>("ScrollBar").LevelInfo.Hash);
		Assert.Equal("LevelPortal_pack-2", Get<MenuCameraSettings>("MenuCameraSettings").focusPointName);
	}

	[Fact]
	public void HomeLinksOpenTheirAddressesExceptMoreGamesOnAmazon()
	{
		Open("HomeScene");
		Press(KeyCode.U);
		Press(KeyCode.G);
		Assert.Equal(new[] { "http://example.com/", "http://play.google.com/store/apps/developer?id=Example+Studio" }, Application.OpenedUrls);

		Scenes.Reset();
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
		Assert.Equal(new[] { "PackIntro", "LevelPortal_pack-1", "LevelPortal_pack-2", "LevelPortal_pack-3", "LevelPortal_pack-4" },
			bar.Elements.Select(e => e.name));
		GameObject second = Portal("pack-2");
		Assert.Equal("\"Second Wind\"", second.FindInChildren("TitleText").GetComponent<TextMesh>().text);
		Assert.Equal("Placeholder Artist", second.FindInChildren("ArtistText").GetComponent<TextMesh>().text);
		Assert.True(second.FindInChildren("Lock").activeSelf);
		Assert.False(second.FindInChildren("DifficultyText").activeSelf);
		Assert.Equal("To unlock, score \n100 on \"First \nLight\" ", second.FindInChildren("InstructionsText").GetComponent<TextMesh>().text);
		GameObject first = Portal("pack-1");
		Assert.Equal("MEDIUM", second.FindInChildren("DifficultyText").GetComponent<TextMesh>().text);
		Assert.Equal("VERY EASY", first.FindInChildren("DifficultyText").GetComponent<TextMesh>().text);
		Assert.False(first.FindInChildren("Lock").activeSelf);
		Assert.True(first.FindInChildren("NewLevelIcon").activeSelf);
		Assert.False(second.FindInChildren("NewLevelIcon").activeSelf);
		NoExceptions();
	}

	[Fact]
	public void ScrollBarFocusesBySwipeTapAndKey()
	{
		Open("LevelPackScene");
		var focused = Get<LevelFocusedScript>("ScrollBar");
		Assert.Null(focused.LevelInfo);

		Vector3 bar = GameObject.Find("ScrollBar").transform.position;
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
		Vector3 shown = play.transform.position + Vector3.up * 10;

		bar.Focus(Portal("pack-2"));
		Engine.Run(1f);
		Assert.NotEqual(shown, play.transform.position);
		Press(KeyCode.Return);
		Engine.Run(1f);
		Assert.Equal("LevelPackScene", Application.loadedLevelName);

		bar.Focus(Portal("pack-1"));
		Engine.Run(1f);
		Assert.Equal(shown, play.transform.position);
		Press(KeyCode.Return);
		RunUntilLoaded("GameScene");
		Assert.Equal("pack-1", Get<GameScript>("Game").levelInfo.Hash);
		NoExceptions();
	}
}
