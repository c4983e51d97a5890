/*
 * Opens the camera and menu-effect scenes and checks each effect's values as frames pass. Every
 * test starts from Scenes.Reset. The Engine.Run spans within a test add up, so each checked value
 * belongs to the total time since the scene opened.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	[Fact]
	public void GameCameraHoldsItsPlaceAndFollowsTheSwingingLookAtPull()
	{
		Scenes.Reset(); Debug.Quiet = true;
		Scenes.Open("CameraScene");
		var camera = Find<CameraScript>("Camera");
		Vector3 start = camera.transform.position;
		float min = float.MaxValue, max = float.MinValue;
		for (int i = 0; i < 60 * 6; i++)
		{
			Engine.Frame();
			// Records the extremes of the look-at x over 360 frames, to check that it swings out
			// to between 25 and 32 on both sides.
			min = Math.Min(min, camera.lookAtPosition.x);
			max = Math.Max(max, camera.lookAtPosition.x);
		}
		Assert.True((camera.transform.position - start).magnitude < 0.01f, "camera moved to " + camera.transform.position);
		Assert.InRange(min, -32f, -25f);
		Assert.InRange(max, 25f, 32f);
		Vector3 toLookAt = (camera.lookAtPosition - camera.transform.position).normalized;
		// A dot product above 0.999 between unit vectors means the camera faces within about 2.6
		// degrees of the look-at point.
		Assert.True(Vector3.Dot(camera.transform.forward, toLookAt) > 0.999f);
	}
}

public class MenuEffectsTests
{
	/// <summary>
	/// Returns the Camera object, which carries the TransitionScript and MusicAnalyzer that later
	/// tests use.
	/// </summary>
	static GameObject Open()
	{
		Scenes.Reset(); Debug.Quiet = true;
		Scenes.Open("EffectsScene");
		return GameObject.Find("Camera");
	}

	[Fact]
	public void PulsesSwingBetweenTheirMinimumAndMaximum()
	{
		Open();
		Transform size = GameObject.Find("SizePulse").transform, tilt = GameObject.Find("RotationPulse").transform;
		float minScale = float.MaxValue, maxScale = float.MinValue, minAngle = float.MaxValue, maxAngle = float.MinValue;
		for (int i = 0; i < 60 * 2; i++)
		{
			Engine.Frame();
			minScale = Math.Min(minScale, size.localScale.x);
			maxScale = Math.Max(maxScale, size.localScale.x);
			Vector3 up = tilt.localRotation * Vector3.up;
			// This is the tilted up axis's angle from vertical in degrees, positive toward +x;
			// Atan2(x, y) rather than (y, x) measures it from the y axis.
			float angle = (float)(Math.Atan2(up.x, up.y) * 180 / Math.PI);
			minAngle = Math.Min(minAngle, angle);
			maxAngle = Math.Max(maxAngle, angle);
		}
		Assert.InRange(minScale, 1f, 1.01f);
		Assert.InRange(maxScale, 1.99f, 2f);
		Assert.InRange(minAngle, -15.01f, -14.9f);
		Assert.InRange(maxAngle, 14.9f, 15.01f);
	}

	[Fact]
	public void SlideOutsEndTheirTransitionAwayFromWhereTheyStarted()
	{
		GameObject camera = Open();
		Transform slide = GameObject.Find("SlideOut").transform, move = GameObject.Find("MoveOut").transform;
		Engine.Frame();
		camera.GetComponent<TransitionScript>().Transit("EffectsScene", Transition.Left);
		Engine.Run(0.6f);
		// About 0.6 s after Transit, both slide-outs sit exactly at x = -197.
		Assert.Equal(new Vector3(-197, 0, 0), slide.position);
		Assert.Equal(new Vector3(-197, 0, 0), move.position);
		Transform slideIn = GameObject.Find("SlideIn").transform;
		Engine.Run(0.25f);
		// At about 0.85 s SlideIn is still strictly between 3 and 199, and by about 1.15 s it has
		// settled at exactly 3.
		Assert.InRange(slideIn.position.x, 3.01f, 199f);
		Engine.Run(0.3f);
		Assert.Equal(new Vector3(3, 0, 0), slideIn.position);
	}

	[Fact]
	public void SliderSlidesToItsTargetAndBackWithItsCallbacks()
	{
		Open();
		var slider = GameObject.Find("Slider").GetComponent<SliderScript>();
		string heard = "";
		slider.OnSlideIn += () => heard += "in ";
		slider.OnSlideOut += () => heard += "out ";
		Engine.Run(0.4f);
		Assert.InRange(slider.transform.localPosition.y, -4.99f, -0.01f);
		Engine.Run(0.4f);
		Assert.Equal(new Vector3(0, -5, 0), slider.transform.localPosition);
		slider.Deactivate();
		Engine.Run(0.8f);
		Assert.Equal(Vector3.zero, slider.transform.localPosition);
		// The slide to -5 raises OnSlideOut, then the return to zero after Deactivate raises
		// OnSlideIn, in that order.
		Assert.Equal("out in ", heard);
	}

	[Fact]
	public void VisualizerBarsRiseWithTheMusicAndFallInSilence()
	{
		Open();
		Engine.Run(2f);
		var analyzer = GameObject.Find("Camera").GetComponent<MusicAnalyzer>();
		Assert.Contains(analyzer.Samples, s => Math.Abs(s) > 0.5f);
		float[] heights = new float[4];
		for (int i = 0; i < 4; i++) heights[i] = GameObject.Find("Bar" + i).transform.localScale.y;
		// After 2 s of the tone, bar 1 must be above 0.1 and taller than bar 3.
		Assert.True(heights[1] > 0.1f && heights[1] > heights[3], string.Join(", ", heights));

		GameObject.Find("Tone").GetComponent<AudioSource>().Stop();
		Engine.Run(2f);
		// Samples and bars must reach exactly zero within 2 s of silence, not just decay toward
		// it.
		Assert.All(analyzer.Samples, s => Assert.Equal(0f, s));
		for (int i = 0; i < 4; i++) Assert.Equal(0f, GameObject.Find("Bar" + i).transform.localScale.y);
	}

	[Fact]
	public void BeatsComeWithAFiniteStrengthAndNotFromASteadyTone()
	{
		Open();
		var analyzer = GameObject.Find("Camera").GetComponent<MusicAnalyzer>();
		analyzer.BeatsEnabled = true;
		var beats = new System.Collections.Generic.List<float>();
		analyzer.Beat += (band, strength) => beats.Add(strength);
		Engine.Run(2f);
		// Every beat in the first 2 s must have a strength of at least 16 and be finite; in the
		// next 2 s the steady tone must give none.
		Assert.All(beats, strength => Assert.True(strength >= 16f && !float.IsInfinity(strength), strength.ToString()));
		beats.Clear();
		Engine.Run(2f);
		Assert.Empty(beats);
	}

	[Fact]
	public void PanelWarpsOpenDisturbsTheLinesAndClosesAfterItsDelay()
	{
		Open();
		var warp = GameObject.Find("Panel").GetComponent<WarpScript>();
		var line = GameObject.Find("Line").GetComponent<LineRenderer>();
		Engine.Run(0.1f);
		// Timeline by total time: Delaying at 0.1 s with the closed scale (16, 0, 1), WarpingIn at
		// 0.4 s, Open at 0.6 s with scale (2, 1, 1), WarpingOut at 1.1 s, and Closed at 1.55 s,
		// back at the closed scale.
		Assert.Equal(WarpScript.WarpState.Delaying, warp.State);
		Assert.Equal(new Vector3(16, 0, 1), warp.transform.localScale);
		Engine.Run(0.3f);
		Assert.Equal(WarpScript.WarpState.WarpingIn, warp.State);
		Assert.True(line.positions[2].z < 0, "the line is pushed back on warp in");
		Engine.Run(0.2f);
		Assert.Equal(WarpScript.WarpState.Open, warp.State);
		Assert.Equal(new Vector3(2, 1, 1), warp.transform.localScale);
		Engine.Run(0.5f);
		Assert.Equal(WarpScript.WarpState.WarpingOut, warp.State);
		Engine.Run(0.45f);
		Assert.Equal(WarpScript.WarpState.Closed, warp.State);
		Assert.Equal(new Vector3(16, 0, 1), warp.transform.localScale);
	}

	[Fact]
	public void TextsTypeAndRevealLetterByLetter()
	{
		Open();
		Engine.Frame();
		var typer = GameObject.Find("Typer");
		typer.GetComponent<TextTyperScript>().Play("Shared");
		TextMesh typed = typer.GetComponent<TextMesh>(), cycled = GameObject.Find("Cycle").GetComponent<TextMesh>();
		Engine.Run(0.25f);
		// After 0.25 s both texts show only their first letters, and both are complete by 1.25 s.
		Assert.Equal("Sh", typed.text);
		Assert.Equal("Lev", cycled.text);
		Engine.Run(1f);
		Assert.Equal("Shared", typed.text);
		Assert.Equal("Level", cycled.text);
	}

	[Fact]
	public void FlickerAndBlinkToggleTheRendererOnTime()
	{
		Open();
		Renderer flicker = GameObject.Find("Flicker").GetComponent<Renderer>(), blink = GameObject.Find("Blink").GetComponent<Renderer>();
		Engine.Run(0.05f);
		Assert.True(flicker.enabled);
		// At 0.05 s the flicker is on; by 0.35 s it is off, and by 0.45 s it is on again and the
		// Blink object has been destroyed.
		Assert.False(blink.enabled, "the first blink comes at once");
		Engine.Run(0.3f);
		Assert.False(flicker.enabled);
		Assert.NotNull(GameObject.Find("Blink"));
		Engine.Run(0.1f);
		Assert.True(flicker.enabled);
		Assert.Null(GameObject.Find("Blink"));
	}

	[Fact]
	public void BurstPausesAndResumesWithTheGameAndStaysStoppedOnceFinished()
	{
		Open();
		Engine.Frame();
		var burst = GameObject.Find("Burst").GetComponent<ParticleSystem>();
		var pause = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
		burst.Play();
		pause.IsPaused = true;
		Engine.Frame();
		// One frame after IsPaused changes is enough for the burst to follow it.
		Assert.True(burst.isPaused);
		pause.IsPaused = false;
		Engine.Frame();
		Assert.True(burst.isPlaying && !burst.isPaused);
		burst.Stop();
		Engine.Run(0.5f);
		Assert.False(burst.isPlaying, "the finished one-shot is not started again");
	}

	[Fact]
	public void InfoAndLetterBlocksSlideInHoldAndSlideOut()
	{
		Open();
		Transform info = GameObject.Find("InfoText").transform;
		Engine.Run(0.4f);
		Transform[] letters = Engine.AllObjects.Where(o => o.name == "Letter(Clone)").Select(o => o.transform).ToArray();
		Assert.Equal(3, letters.Length);
		Assert.Equal(-1.5f, info.localPosition.x, 3);
		Engine.Run(1.6f);
		Assert.Equal(-0.35f, info.localPosition.x, 3);
		// At 2 s the third letter sits exactly one BoxScale to the right of the first.
		Assert.Equal(letters[0].localPosition.x + GameObject.Find("Playfield").GetComponent<Playfield>().BoxScale, letters[2].localPosition.x, 3);
		Engine.Run(2.2f);
		Assert.InRange(info.localPosition.x, -1.5f, -1.45f);
		// By 4.2 s the blocks have slid back out, with the info text near -1.5 and the first
		// letter near -3.
		Assert.InRange(letters[0].localPosition.x, -3.05f, -2.9f);
	}
}
