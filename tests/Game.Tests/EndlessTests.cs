/*
 * Drives the endless mode scene through whole runs. Each test opens it with a fixed random seed
 * and a chosen control scheme, then advances the game while a scripted player steers at the next
 * gate. It then checks the gate definitions, the song loop count, the perfect-gate counter and the
 * stored record. Objects are looked up by scene name on every call, so the helpers always see the
 * live scene, even after a retry.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndlessTests
{
	/// <summary>
	/// Span of definition time that one song loop owns: loop n holds the entity defs whose time
	/// falls in [n × LoopMs, (n + 1) × LoopMs), so loop 1 covers 26000 up to 52000.
	/// </summary>
	const int LoopMs = 26000;

	static EntityControllerScript Entities { get { return GameObject.Find("EntityController").GetComponent<EntityControllerScript>(); } }
	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
	static PlayerPrefsManager Prefs { get { return GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>(); } }

	static void OpenEndless(string scheme, int record = 0)
	{
		Scenes.Reset();
		Debug.Quiet = true;
		// A fixed seed gives the same generated gates on every run, and the counts asserted below
		// depend on that.
		UnityEngine.Random.seed = 6;
		PlayerPrefs.SetString("ControlScheme", scheme);
		if (record > 0) PlayerPrefs.SetInt("EndlessRecord", record);
		Scenes.Open("EndlessScene");
		// One frame lets the scene's objects start before the test queries them.
		Engine.Frame();
	}

	/// <summary>The player steers for the next gate, for the given time.</summary>
	static void Play(string scheme, float seconds)
	{
		// Bounded by the game clock rather than a frame count; when no gate is ahead a bare frame
		// is run so the clock keeps moving.
		for (float end = Time.time + seconds; Time.time < end; )
		{
			var gate = Entities.NextGate() as BaseGate;
			if (gate == null) Engine.Frame();
			else TutorialTests.Steer(scheme, gate.center, gate.size);
		}
	}

	static bool HasDefsOfLoop(int loop)
	{
		return Entities.entityDefs.Any(d => d.time >= loop * LoopMs && d.time < (loop + 1) * LoopMs);
	}

	[Fact]
	public void EndlessRunAddsALoopOfGatesEachTimeTheSongLoopsAndCountsPerfectGates()
	{
		OpenEndless("Tap");
		// Right after opening, gates exist for the current loop and the next one but not for loop
		// 2, so generation stays exactly one loop ahead.
		Assert.True(HasDefsOfLoop(0) && HasDefsOfLoop(1));
		Assert.False(HasDefsOfLoop(2));

		Play("Tap", 28f);
		int beforeLoop = int.Parse(Text("PerfectGateCounter"));
		Assert.True(beforeLoop > 10);
		Assert.Equal(0, Services.MusicScript.TimesLooped);
		// Seven more seconds carry the song past its loop point, which must append loop 2's gates.
		Play("Tap", 7f);
		Assert.Equal(1, Services.MusicScript.TimesLooped);
		Assert.True(HasDefsOfLoop(2));

		// The gates of the second loop come on time, so the player keeps passing them.
		Assert.Equal(1f, Services.MusicPlayer.audio.pitch);
		int count = int.Parse(Text("PerfectGateCounter"));
		Assert.True(count > beforeLoop);
		// The count reached in this run becomes both the stored record and its on-screen label.
		Assert.Equal(count, Prefs.GetInt("EndlessRecord"));
		Assert.Equal(count.ToString(), Text("PerfectGateRecord"));
	}

	[Fact]
	public void WhenTheSongStopsLoopingItsClockRunsOnThroughTheOutro()
	{
		OpenEndless("Tap");
		Play("Tap", 35f);
		Assert.Equal(1, Services.MusicScript.TimesLooped);
		Services.MusicScript.IsLooping = false;
		float last = Services.MusicScript.GetTime();
		// Steps in tiny slices for at most 30 seconds of game time, stopping as soon as the song
		// reports Finished.
		for (float end = Time.time + 30; Time.time < end && Services.MusicScript.State != MusicScript.MusicState.Finished; )
		{
			Play("Tap", 0.001f);
			// The song clock may step back by at most 0.1 between slices; a larger drop at the
			// loop or outro boundary fails here, with the state and both times in the message.
			Assert.True(Services.MusicScript.GetTime() > last - 0.1f, Services.MusicScript.State + " " + Services.MusicScript.GetTime() + " after " + last);
			last = Services.MusicScript.GetTime();
		}
		Assert.Equal(MusicScript.MusicState.Finished, Services.MusicScript.State);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(1000)]
	public void RecordIsKeptOnlyWhenBeaten(int record)
	{
		OpenEndless("Swipe", record);
		Assert.Equal(record.ToString(), Text("PerfectGateRecord"));

		Play("Swipe", 12f);
		int count = int.Parse(Text("PerfectGateCounter"));
		Assert.True(count > 1);
		// With record 1 the run beats it and the count is stored; with 1000 the old record stays.
		// Either way the pref and the label show the larger value.
		Assert.Equal(System.Math.Max(record, count), Prefs.GetInt("EndlessRecord"));
		Assert.Equal(System.Math.Max(record, count).ToString(), Text("PerfectGateRecord"));
	}

	[Theory]
	[InlineData("Swipe")]
	[InlineData("Tap")]
	public void CrashFadesTheMusicAndEndsTheRunAndRetryStartsAgain(string scheme)
	{
		OpenEndless(scheme);
		Play(scheme, 8f);
		Assert.NotEqual("0", Text("PerfectGateCounter"));
		// The player steers two lanes off the next gate until it crashes.
		for (float end = Time.time + 5; Time.time < end && Services.MusicPlayer.audio.pitch == 1f; )
		{
			var gate = Entities.NextGate() as BaseGate;
			if (gate == null) Engine.Frame();
			else TutorialTests.Steer(scheme, gate.center > 4 ? gate.center - 2 : gate.center + 2, gate.size);
		}
		Assert.True(Services.MusicPlayer.audio.pitch < 1f);
		Engine.Run(1.5f);
		// After 1.5 seconds the fade has taken the pitch all the way to zero.
		Assert.Equal(0f, Services.MusicPlayer.audio.pitch);
		int pos = Services.PlayerScript.DesiredPosition;
		// A step after the crash must leave the desired position unchanged; it is sent toward the
		// middle so that a lane edge can never be what blocks it.
		TutorialTests.Step(scheme, false, pos > 4 ? -1 : 1);
		Assert.Equal(pos, Services.PlayerScript.DesiredPosition);
		string record = Text("PerfectGateRecord");

		Camera camera = GameObject.Find("Camera").camera;
		Vector3 button = camera.WorldToScreenPoint(GameObject.Find("ButtonBox").transform.position);
		// A full tap on the retry button: one frame with the touch down, one with it lifted.
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.SetTouches(new Touch { position = new Vector2(button.x, button.y), phase = phase });
			Engine.Frame();
		}
		Engine.Run(1.5f);
		// Retry restarts the song at its intro, resets the counter, keeps the record and rebuilds
		// the first two loops of gates.
		Assert.Equal(MusicScript.MusicState.Intro, Services.MusicScript.State);
		Assert.Equal(1f, Services.MusicPlayer.audio.pitch);
		Assert.Equal("0", Text("PerfectGateCounter"));
		Assert.Equal(record, Text("PerfectGateRecord"));
		Assert.True(HasDefsOfLoop(0) && HasDefsOfLoop(1));
		TutorialTests.Step(scheme, false, -1);
		// Input is live again and is measured from the starting position.
		Assert.Equal(PlayerScript.StartingPosition - 1, Services.PlayerScript.DesiredPosition);

		Play(scheme, 6f);
		Assert.Equal(MusicScript.MusicState.Playing, Services.MusicScript.State);
		Assert.NotEqual("0", Text("PerfectGateCounter"));
	}
}
