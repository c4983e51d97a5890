using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static void Open(string scene)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		PlayGameServices.Reset();
		Scenes.Open(scene);
	}

	static Touch At(GameObject go, TouchPhase phase)
	{
		Vector3 p = GameObject.Find("Camera").camera.WorldToScreenPoint(go.transform.position);
		return new Touch { position = new Vector2(p.x, p.y), phase = phase };
	}

	/// A finger put down on the object's mesh and lifted there.
	static void Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		Input.SetTouches(At(go, TouchPhase.Began));
		Engine.Frame();
		Input.SetTouches(At(go, TouchPhase.Ended));
		Engine.Frame();
	}

	static void NoExceptions()
	{
		string[] thrown = Debug.Logged.Where(line => line.StartsWith("Exception")).ToArray();
		Assert.True(thrown.Length == 0, string.Join("\n", thrown));
	}

	static void RunUntilLoaded(string scene, float seconds = 3f)
	{
		for (int i = 0; i < seconds * 60 && Application.loadedLevelName != scene; i++) Engine.Frame();
		Engine.Frame();
	}

	[Fact]
	public void HomePlayGoesToTheLevelPackWhenSignedInElseToAuthenticate()
	{
		Open("HomeScene");
		Engine.Frame();
		Tap("Play");
		RunUntilLoaded("AuthenticateScene");
		Assert.Equal("AuthenticateScene", Application.loadedLevelName);

		Open("HomeScene");
		PlayGameServices.authenticate();
		Engine.Frame();
		Tap("Play");
		RunUntilLoaded("LevelPackScene");
		Assert.Equal("LevelPackScene", Application.loadedLevelName);
		NoExceptions();
	}
}
