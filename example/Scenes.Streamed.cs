using UnityEngine;

public static partial class Scenes
{
	/// <summary>The folder the game reads songs from: one pack folder, one folder per song.</summary>
	public const string SongFolder = "/mnt/sdcard/SDM";

	/// <summary>
	/// The songs on the device: the generator's row of portals on the menu's scroll bar, and the
	/// button that loads the focused song and plays it.
	/// </summary>
	static void StreamedLevelPackScene()
	{
		MenuManagers();
		GameObject bar = Obj("ScrollBar", Obj("Menu"));
		GameObject portals = Obj("StreamedPortals", bar);
		portals.AddComponent<LevelPortalGeneratorStreamed>().levelPortalPrefab = StreamedPortalPrefab();
		GameObject area = Button("ScrollArea", new Vector3(0, 0, 2), new Vector3(400, 20, 1), KeyCode.None, bar);
		var scroll = bar.AddComponent<ScrollBarScript>();
		scroll.center = portals;
		scroll.scrollArea = area;
		scroll.spacing = 200;

		GameObject play = Button("LoadAndPlayButton", new Vector3(0, -15, 0), new Vector3(6, 3, 1), KeyCode.Return);
		play.AddComponent<StreamedLevelFocusedScript>();
		play.AddComponent<LoadAndPlayOnActivate>();
	}

	static GameObject StreamedPortalPrefab()
	{
		GameObject portal = Prefab("StreamedPortal");
		portal.AddComponent<LevelPortal>();
		portal.AddComponent<MenuCameraFocusPoint>();
		portal.AddComponent<AudioSource>().playOnAwake = false;
		foreach (string text in new[] { "TitleText", "ArtistText", "InstructionsText", "LoadingText" })
			Prefab(text, portal).AddComponent<TextMesh>();
		GameObject difficulty = Prefab("DifficultyText", portal);
		difficulty.AddComponent<TextMesh>();
		difficulty.AddComponent<MeshRenderer>();
		difficulty.AddComponent<TextColorScript>();
		difficulty.AddComponent<GlowPulseScript>();
		difficulty.AddComponent<TextShakeScript>().enabled = false;
		foreach (string part in new[] { "DifficultyText", "Lock", "PlayButton" })
			(part == "DifficultyText" ? difficulty : Prefab(part, portal)).AddComponent<SwitchActiveByLockCode>();
		Prefab("LeftButton", portal);
		Prefab("RightButton", portal);
		return portal;
	}

	/// <summary>The game scene without the score to beat: a song on the device has no board.</summary>
	static void StreamedGameScene()
	{
		GameScene();
		Object.DestroyImmediate(GameObject.Find("ScoreToBeatText"));
		Object.DestroyImmediate(GameObject.Find("ScoreToBeatNotification"));
	}
}
