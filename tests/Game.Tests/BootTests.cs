using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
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
	public void SkipIntroLoadsTheMenuEntryScene()
	{
		BootScene();
		PlayerPrefs.SetInt("SkipIntro", 1);
		Engine.Frame();
		Assert.Equal("MenuEntryScene", Application.loadedLevelName);
	}
}
