/*
 * Plays the game scene from boot, driving it with the autopilot key. It checks what the player
 * sees and hears as the multiplier climbs and is lost, and how music and particles follow the
 * multiplier and a pause. It also checks how the body double and slow-motion effects stack on the
 * background colour and expire over game time. Every test resets the scenes, boots, and waits for
 * the game scene before reading objects by name.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameEffectsTests
{
	static MultiplierTrackerScript EnterGame()
	{
		Scenes.Reset(); Debug.Quiet = true;
		Scenes.Open("BootScene");
		// Waits at most 600 frames; the assert after the loop reports a boot that never reached
		// the game scene.
		for (int i = 0; i < 60 * 10 && Application.loadedLevelName != "GameScene"; i++) Engine.Frame();
		Assert.Equal("GameScene", Application.loadedLevelName);
		return GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
	}

	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	static int Count(string name)
	{
		// Counts live instances of a prefab by the "(Clone)" suffix Unity gives instantiated
		// copies, so an object in the scene with the bare name is not counted.
		return Engine.AllObjects.Count(o => o.name == name + "(Clone)");
	}

	[Fact]
	public void MultiplierGainsAndTheLossShowInTheHud()
	{
		MultiplierTrackerScript multiplier = EnterGame();
		// P turns on the autopilot, which passes gates and raises the multiplier.
		Input.Press(KeyCode.P);
		int gainTexts = 0;
		for (int i = 0; i < 60 * 30 && multiplier.Multiplier < 20; i++)
		{
			Engine.Frame();
			// Gain texts appear and vanish, so the peak count over the climb is kept rather than
			// the count at the end.
			gainTexts = Math.Max(gainTexts, Count("MultiplierGainedText"));
		}
		Assert.Equal(20, multiplier.Multiplier);
		Assert.Equal("x20", Find<TextMesh>("MultiplierText").text);
		float pulse = GameObject.Find("MultiplierText").transform.localScale.x;
		Assert.True(pulse >= 0.6f && pulse <= 1.6f && pulse != 1f, "the multiplier text pulses from 0.6 + 1 down to 0.6: " + pulse);
		Assert.True(gainTexts > 0);
		Assert.True(Find<ParticleSystem>("ParticleSystem").emitted > 0);
		Assert.True(new[] { "A", "B", "C" }.Sum(s => Find<ParticleSystem>("GateBlockParticleSystem" + s).emitted) > 0, "passed gates burst");
		var milestones = Engine.AllObjects.Where(o => o.name == "MilestoneText(Clone)").Select(o => o.GetComponent<TextMesh>().text);
		// By x20 exactly two milestones have shown, in this order, each with one milestone sound.
		Assert.Equal(new[] { "Good", "Great" }, milestones);
		var sounds = Find<AudioSource>("Milestones").PlayedOneShots;
		Assert.Equal(new[] { "Milestone", "Milestone" }, sounds.Select(c => c.name));

		// Pressing P again stops the autopilot, so missed gates bring the multiplier back down to
		// 1.
		Input.Press(KeyCode.P);
		Transform hud = GameObject.Find("HUD").transform;
		float shake = 0;
		for (int i = 0; i < 60 * 30 && multiplier.Multiplier > 1; i++) Engine.Frame();
		var music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		// Checked on the frame of the loss, before the HUD sampling below gives the music time to
		// resume.
		Assert.False(music.isPlaying, "the music stutters");
		// The HUD offset is sampled for 30 frames and its largest length kept, since the shake
		// moves back and forth.
		for (int i = 0; i < 30; i++, Engine.Frame()) shake = Math.Max(shake, hud.localPosition.magnitude);
		Assert.True(shake > 0.05f, "the HUD shakes on the loss");
		Assert.True(music.isPlaying);
		Assert.Equal("x1", Find<TextMesh>("MultiplierText").text);
		Assert.True(Find<ParticleSystem>("MultiplierLostParticleSystem").emitted >= 20);
		Assert.Equal("MultiplierLost", sounds.Last().name);
		Assert.Equal("StrikeOn", Find<Renderer>("Strike1").material.name);
		Assert.Equal("StrikeOff", Find<Renderer>("Strike2").material.name);
		Assert.Contains(new[] { "A", "B", "C" }, s => Find<ParticleSystem>("GateBlockParticleSystem" + s).startColor == Color.red);
		var split = Find<RgbaSplitEffect>("Camera");
		// Mid-way through the colour split right after the loss; 0.6 seconds later the split is
		// back at 1 and the HUD at rest.
		Assert.InRange(split.Percentage, 0.4f, 0.6f);
		Assert.Equal(0, Count("MilestoneText"));
		Engine.Run(0.6f);
		Assert.Equal(1f, split.Percentage);
		Assert.Equal(Vector3.zero, hud.localPosition);
		long score = GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>().Score;
		Assert.Equal(Util.FormatScore(score), Find<TextMesh>("ScoreText").text);
		// The score label shows exactly the formatted score, which groups digits with a space.
		Assert.Contains(" ", Util.FormatScore(score));
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}
}

public class MusicFollowingTests
{
	[Fact]
	public void MusicVolumeFollowsTheMultiplierAndParticlesSlowWhenTheMusicStops()
	{
		Scenes.Reset(); Debug.Quiet = true;
		Scenes.Open("BootScene");
		for (int i = 0; i < 60 * 10 && Application.loadedLevelName != "GameScene"; i++) Engine.Frame();
		var multiplier = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
		var music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		var particles = GameObject.Find("ParticleSystem").GetComponent<ParticleSystem>();
		Input.Press(KeyCode.P);
		for (int i = 0; i < 60 * 30 && multiplier.Multiplier < 3; i++) Engine.Frame();
		// At multiplier 3 the music volume is 0.75, compared to three decimal places.
		Assert.Equal(0.75f, music.volume, 3);
		Assert.True(music.isPlaying);
		Assert.Equal(1f, particles.playbackSpeed);
		// Escape stops the music, and within 0.1 seconds the particles play at a tenth of their
		// speed.
		Input.Press(KeyCode.Escape);
		Engine.Run(0.1f);
		Assert.False(music.isPlaying);
		Assert.Equal(0.1f, particles.playbackSpeed);
	}
}

public class BackgroundAndBodyDoubleTests
{
	static void EnterGame()
	{
		Scenes.Reset(); Debug.Quiet = true;
		Scenes.Open("BootScene");
		for (int i = 0; i < 60 * 10 && Application.loadedLevelName != "GameScene"; i++) Engine.Frame();
		// One more frame after the load so the game scene's objects have started.
		Engine.Frame();
	}

	static bool Near(Color a, Color b)
	{
		// Colours match when the summed absolute difference of the four channels is below 1e-4,
		// which absorbs float rounding in colours blended over time.
		return Math.Abs(a.r - b.r) + Math.Abs(a.g - b.g) + Math.Abs(a.b - b.b) + Math.Abs(a.a - b.a) < 1e-4f;
	}

	[Fact]
	public void BodyDoubleSlidesOutHoldsSlidesBackAndHandsBackTheBackground()
	{
		EnterGame();
		var camera = GameObject.Find("Camera").GetComponent<Camera>();
		var initial = new Color(0.1f, 0.2f, 0.3f);
		Assert.Equal(initial, camera.backgroundColor);

		var player = GameObject.Find("Player").GetComponent<PlayerScript>();
		player.AddBodyDouble();
		Engine.Frame();
		Transform avatar = GameObject.Find("BodyDoubleAvatar").transform;
		Assert.Equal("Body double", GameObject.Find("TriggerText(Clone)").GetComponent<TextMesh>().text);
		float lane = 0f, box = GameObject.Find("Playfield").GetComponent<Playfield>().BoxScale;
		Engine.Run(3f);
		// After three seconds the avatar has slid one box width left of lane 0, the trigger text
		// is gone and the background shows the body double colour.
		Assert.Equal(lane - box, avatar.localPosition.x, 3);
		Assert.Null(GameObject.Find("TriggerText(Clone)"));
		Assert.True(Near(new Color(0.19607843f, 0.007843138f, 0.03137255f), camera.backgroundColor));

		// Counting the frame after the effect was added, this brings its age to 9.8 s. Another 0.1
		// s puts the avatar about half way back while the effect still exists, and 0.15 s after
		// that (10.05 s) both are gone.
		Engine.Run(9.8f - 3f - 1f / 60);
		Engine.Run(0.1f);
		Assert.NotNull(player.GetComponent<BodyDoubleEffectScript>());
		Assert.InRange(avatar.localPosition.x, lane - box * 0.6f, lane - box * 0.4f);
		Engine.Run(0.15f);
		Assert.Null(player.GetComponent<BodyDoubleEffectScript>());
		Assert.Null(GameObject.Find("BodyDoubleAvatar"));
		Engine.Run(3f);
		Assert.True(Near(initial, camera.backgroundColor));
	}

	[Theory]
	[InlineData(5f, 14.8f)]
	[InlineData(9.9f, 19.9f)]
	public void PickingUpAnotherWhileItRunsExtendsIt(float refreshAt, float ends)
	{
		EnterGame();
		var player = GameObject.Find("Player").GetComponent<PlayerScript>();
		player.AddBodyDouble();
		Engine.Run(refreshAt);
		player.GetComponent<BodyDoubleEffectScript>().Refresh();
		// Checks 0.1 s before and 0.1 s after the expected end, so the refresh must push the end
		// well past where the first pickup alone would stop.
		Engine.Run(ends - refreshAt - 0.1f);
		Assert.NotNull(player.GetComponent<BodyDoubleEffectScript>());
		Engine.Run(0.2f);
		Assert.Null(player.GetComponent<BodyDoubleEffectScript>());
	}

	[Fact]
	public void BackgroundShowsTheHighestPriorityColourAndReturnsWhenItIsWithdrawn()
	{
		EnterGame();
		var camera = GameObject.Find("Camera").GetComponent<Camera>();
		GameObject player = GameObject.Find("Player");
		Color initial = new Color(0.1f, 0.2f, 0.3f), slowMo = new Color(0.07450981f, 0.007843138f, 0.16078432f);
		player.GetComponent<PlayerScript>().AddBodyDouble();
		// Body double first, then slow motion added at 4 s. At 7.5 s both run, yet the slow-motion
		// colour shows and the music pitch is 0.7, so slow motion outranks the body double.
		Engine.Run(4f);
		player.AddComponent<SlowMoEffectScript>();
		Engine.Run(3.5f);
		Assert.True(Near(slowMo, camera.backgroundColor));
		Assert.Equal(0.7f, GameObject.Find("MusicPlayer").GetComponent<AudioSource>().pitch, 3);
		Engine.Run(3.5f);
		// At 11 s the body double has ended and the slow-motion colour stays; at 15.2 s slow
		// motion has ended too and the starting colour returns.
		Assert.Null(player.GetComponent<BodyDoubleEffectScript>());
		Assert.True(Near(slowMo, camera.backgroundColor));
		Engine.Run(4.2f);
		Assert.Null(player.GetComponent<SlowMoEffectScript>());
		Assert.True(Near(initial, camera.backgroundColor));
	}
}
