/*
 * Tests the boot scene. The tests share the engine's static state, so the assembly turns off
 * parallel test runs, and each test resets that state before it builds or opens its scene.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
	/// <summary>
	/// Resets the engine and builds only the PlayerPrefsManager and MenuSettings objects ahead of
	/// Boot, with the console silenced.
	/// </summary>
	static Boot BootScene()
	{
		Engine.Reset();
		Debug.Quiet = true;
		new GameObject("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		new GameObject("MenuSettings").AddComponent<MenuSettingsScript>();
		return new GameObject("Boot").AddComponent<Boot>();
	}

	[Fact]
	public void FirstFrameStoresTheMenuAndLoadsTheSplash()
	{
		Boot boot = BootScene();
		boot.sceneToLoad = "HomeScene";
		Engine.Frame();
		Assert.Equal("SplashScene", Application.loadedLevelName);
		var prefs = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		Assert.Equal("HomeScene", prefs.GetString("MenuToLoad"));
		Assert.Null(GameObject.Find("Boot"));
	}

	[Fact]
	public void FirstRunPlaysTheSplashAndReachesHome()
	{
		Scenes.Reset();
		Debug.Quiet = true;
		Scenes.Open("BootScene");
		GameObject.Find("Boot").GetComponent<Boot>().instantPlayLayer = null;
		// The wait is capped at 600 frames, so a boot that never reaches HomeScene fails instead
		// of looping forever.
		for (int i = 0; i < 60 * 10 && Application.loadedLevelName != "HomeScene"; i++) Engine.Frame();
		Assert.Equal("HomeScene", Application.loadedLevelName);
		Assert.Contains("Splash.mp4", Handheld.PlayedMovies);
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void SkipIntroLoadsTheMenuEntryScene()
	{
		BootScene();
		// The key is set before the first frame, so Boot loads MenuEntryScene instead of the
		// splash.
		PlayerPrefs.SetInt("SkipIntro", 1);
		Engine.Frame();
		Assert.Equal("MenuEntryScene", Application.loadedLevelName);
	}
}
