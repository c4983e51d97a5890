/*
 * Drives the tutorial scene with simulated touch frames under both the Swipe and Tap control
 * schemes and checks that the progress text advances one step at a time. Each touch goes through
 * one engine frame, and Step turns an index change into either a single tap or a three-frame
 * swipe. Steer builds on Step by correcting size before lane. Every test must begin with
 * OpenTutorial and then HoldThumbTargets, because step one only clears once both thumbs have been
 * held and released.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	// ---- input through the engine stand-in, as each control scheme reads it

	static Touch T(float x, float y, TouchPhase phase, float dy = 0)
	{
		return new Touch { fingerId = 0, position = new Vector2(x, y), deltaPosition = new Vector2(0, dy), deltaTime = 1f / 60, phase = phase };
	}

	static void Frame(params Touch[] touches)
	{
		Input.SetTouches(touches);
		Engine.Frame();
	}

	/// <summary>One step of the player's position (or size) index up (+1) or down (-1).</summary>
	internal static void Step(string scheme, bool resize, int dir)
	{
		// Touches at x 960 change size and touches at x 320 change lane; in Tap mode the y value
		// chooses the direction, and in Swipe mode a 40-pixel drag up or down does.
		float x = resize ? 960 : 320;
		if (scheme == "Tap")
			Frame(T(x, resize ? (dir > 0 ? 540 : 180) : (dir > 0 ? 450 : 180), TouchPhase.Began));
		else
		{
			Frame(T(x, 360, TouchPhase.Began));
			Frame(T(x, 360 + 40 * dir, TouchPhase.Moved, 40 * dir));
			Frame(T(x, 360 + 40 * dir, TouchPhase.Ended));
		}
	}

	/// <summary>One step toward the lane and size that fit a gate, or a frame when they fit.</summary>
	internal static void Steer(string scheme, int center, int size)
	{
		PlayerScript player = Services.PlayerScript;
		// Gate centers are counted from the opposite end of the grid to player positions, so a
		// center c is matched by position GridHeight - 1 - c.
		int pos = GameScript.GridHeight - 1 - center;
		if (player.DesiredSize != size) Step(scheme, true, Math.Sign(size - player.DesiredSize));
		else if (player.DesiredPosition != pos) Step(scheme, false, Math.Sign(pos - player.DesiredPosition));
		else Frame();
	}

	static string Progress { get { return GameObject.Find("TutorialProgressText").GetComponent<TextMesh>().text; } }

	static void RunUntil(Func<bool> done, float seconds, Action frame = null)
	{
		// Time.time only advances when the frame action runs an engine frame, so any custom action
		// must call Frame; the loop stops at the deadline even if done never becomes true.
		for (float end = Time.time + seconds; Time.time < end && !done(); ) (frame ?? (() => Frame()))();
	}

	static void OpenTutorial(string scheme)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		UnityEngine.Random.seed = 6;
		PlayerPrefs.SetString("ControlScheme", scheme);
		Scenes.Open("TutorialScene");
		Engine.Frame();
	}

	/// <summary>Step 1: both thumbs held on the targets, then let go.</summary>
	static void HoldThumbTargets()
	{
		Camera camera = GameObject.Find("Camera").camera;
		// Each target's world position is projected to screen space, and the two touches get
		// distinct fingerIds so they count as two thumbs; they are held for three frames and then
		// released with an empty frame.
		Touch[] hold = new[] { "ThumbTargetLeft", "ThumbTargetRight" }.Select((name, i) =>
		{
			Vector3 p = camera.WorldToScreenPoint(GameObject.Find(name).transform.position);
			return new Touch { fingerId = i, position = new Vector2(p.x, p.y), phase = TouchPhase.Stationary };
		}).ToArray();
		for (int i = 0; i < 3; i++) Frame(hold);
		Frame();
	}

	static TutorialGate NextTutorialGate()
	{
		// Gates at Position 0 or below are skipped, and the nearest remaining gate is chosen; null
		// means no gate is ahead yet.
		return UnityEngine.Object.FindObjectsOfType<TutorialGate>().Where(g => g.Position > 0).OrderBy(g => g.Position).FirstOrDefault();
	}

	[Theory]
	[InlineData("Swipe")]
	[InlineData("Tap")]
	public void TutorialRunsItsStepsInOrderAndReturnsToTheLevelPack(string scheme)
	{
		OpenTutorial(scheme);
		Assert.Equal("0/6", Progress);
		HoldThumbTargets();
		Assert.Equal("1/6", Progress);

		Engine.Run(1.5f);
		Step(scheme, false, -1);
		Frame();
		Assert.Equal("2/6", Progress);
		// Size goes down, up, up, and each change must advance the progress text.
		foreach (int dir in new[] { -1, 1, 1 })
		{
			string before = Progress;
			Engine.Run(1f);
			Step(scheme, true, dir);
			Frame();
			Assert.NotEqual(before, Progress);
		}
		Assert.Equal("5/6", Progress);

		RunUntil(() => Progress == "6/6", 60f, () =>
		{
			TutorialGate gate = NextTutorialGate();
			if (gate == null) Frame();
			else Steer(scheme, gate.center, gate.size);
		});
		Assert.Equal("6/6", Progress);
		RunUntil(() => Application.loadedLevelName != "TutorialScene", 5f);
		Assert.Equal("LevelPackScene", Application.loadedLevelName);
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Theory]
	[InlineData("Swipe")]
	[InlineData("Tap")]
	public void MoveStepWaitsForItsGateAndAdvancesOnlyOnTheMoveOntoItsLane(string scheme)
	{
		OpenTutorial(scheme);
		HoldThumbTargets();
		PlayerScript player = Services.PlayerScript;
		Step(scheme, false, -1);
		Assert.Equal(5, player.Pos);

		Engine.Run(1.5f);
		Step(scheme, true, -1);
		Assert.Equal(1, player.Size);
		// Moving up to 6 leaves progress at 1/6; only the two moves down onto lane 4 advance it to
		// 2/6.
		Step(scheme, false, 1);
		Frame();
		Assert.Equal(6, player.Pos);
		Assert.Equal("1/6", Progress);
		Step(scheme, false, -1);
		Step(scheme, false, -1);
		Frame();
		Assert.Equal(4, player.Pos);
		Assert.Equal("2/6", Progress);
	}
}
