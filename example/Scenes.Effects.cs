/*
 * Builds the effect-side scenes by creating named objects with Obj and attaching and setting
 * components on them: a camera scene, a menu effects scene, and GameEffects, which GameScene calls
 * to add in-play feedback to objects it has already made. GameEffects reaches
 * BackgroundColorManager, HUD, ParticleSystem and MusicPlayer through GameObject.Find, so it must
 * run after those objects exist and are active. Otherwise Find returns null and the chained
 * GetComponent or AddComponent throws a NullReferenceException. Tone fills a clip with computed
 * sine samples, so a scene can play a sound without a recorded file.
 */
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The game camera, steered by CameraScript, with a look-at pull swinging left and right.</summary>
	static void CameraScene()
	{
		Obj("PauseController").AddComponent<PauseControllerScript>();
		GameObject camera = Obj("Camera");
		camera.AddComponent<Camera>();
		// The start position lies 10 units above and 70 units back along z from the initialLookAt
		// point (0, 0, 20) set just below.
		camera.transform.position = new Vector3(0, 10, -50);
		var steer = camera.AddComponent<CameraScript>();
		steer.initialLookAt = new Vector3(0, 0, 20);
		steer.lookAtForce = 10000f;
		steer.lookAtSlowingDistance = 10f;
		steer.lookAtTetherEnabled = false;
		Obj("LookAtSwing").AddComponent<OscillatingCameraPull>().Weight = 1f;
	}

	/// <summary>
	/// A menu scene with the persistent camera and managers, and effects that listen to the
	/// transitions, the pause and the music: pulses, slide-outs, a one-shot particle burst, and
	/// spectrum bars over a tone.
	/// </summary>
	static void EffectsScene()
	{
		// Guarded with Kept like the objects in Managers, because BootScene also creates a
		// PlayerPrefsManager and does so without this check.
		if (!Kept("PlayerPrefsManager")) Obj("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		Managers();
		Obj("PauseController").AddComponent<PauseControllerScript>();
		Obj("SizePulse").AddComponent<SizePulse>();
		Obj("RotationPulse").AddComponent<RotationPulse>();
		// AddComponent returns the component, and its transform is the new object's own, so these
		// positions land on the objects. All three transition objects start at (3, 0, 0).
		Obj("SlideOut").AddComponent<TransitionOut>().transform.position = new Vector3(3, 0, 0);
		Obj("MoveOut").AddComponent<TransitionMoveOut>().transform.position = new Vector3(3, 0, 0);
		Obj("SlideIn").AddComponent<TransitionIn>().transform.position = new Vector3(3, 0, 0);
		var slider = Obj("Slider").AddComponent<SliderScript>();
		slider.optionalTarget = new Vector3(0, -5, 0);
		slider.time = 0.5f;
		slider.delay = 0.2f;

		GameObject panel = Obj("Panel");
		// Doubles the panel along x only; y and z keep scale 1.
		panel.transform.localScale = new Vector3(2, 1, 1);
		panel.AddComponent<WarpScript>();
		panel.AddComponent<WarpCloseDelay>().Delay = 1f;
		panel.AddComponent<DistortPlayfieldOnWarp>();
		// The inner Obj call runs first, so Dividers exists before it is passed as the second
		// argument when Line is made.
		GameObject line = Obj("Line", Obj("Dividers"));
		line.AddComponent<LineRenderer>();
		line.AddComponent<WobblyLineCpu>();
		// The chain goes through gameObject because AddComponent returns the TextMesh, so the
		// typer lands on the same object and its letterInterval is set to 0.1.
		Obj("Typer").AddComponent<TextMesh>().gameObject.AddComponent<TextTyperScript>().letterInterval = 0.1f;
		GameObject cycle = Obj("Cycle");
		cycle.AddComponent<TextMesh>().text = "Level";
		cycle.AddComponent<TextCycleEffect>().timePerCharacter = 0.1f;

		GameObject flicker = Obj("Flicker");
		flicker.AddComponent<MeshRenderer>();
		flicker.AddComponent<Flicker>().onTime = 0.3f;
		GameObject blink = Obj("Blink");
		blink.AddComponent<MeshRenderer>();
		blink.AddComponent<BlinkingScript>().blinkInterval = 0.1f;
		GameObject burst = Obj("Burst");
		// With loop off, the system plays one cycle instead of repeating.
		burst.AddComponent<ParticleSystem>().loop = false;
		burst.AddComponent<ParticleSystemPauseScript>();

		Obj("Playfield").AddComponent<Playfield>();
		GameObject info = Obj("InfoText");
		info.AddComponent<TextMesh>();
		var infoText = info.AddComponent<InfoTextScript>();
		infoText.startdelay = 0.5f;
		infoText.stayTime = 1f;
		// The Letter prefab gets its MeshRenderer before it is handed to ScrollingTextBlocksScript
		// as lettera.
		GameObject letter = Prefab("Letter");
		letter.AddComponent<MeshRenderer>();
		Obj("ScrollingText").AddComponent<ScrollingTextBlocksScript>().lettera = letter;

		GameObject bars = Obj("Visualizer");
		// Bars are numbered from zero and each index equals its number: i = 2 gives Bar2 with
		// index 2, so the four bars carry 0 to 3.
		for (int i = 0; i < 4; i++) Obj("Bar" + i, bars).AddComponent<VisualizerBar>().index = i;
		var tone = Obj("Tone").AddComponent<AudioSource>();
		// A 4-second, 500 Hz tone that loops, so the visualizer always has sound to read.
		tone.clip = Tone("Tone500Hz", 500f, 4f);
		tone.loop = true;
	}

	/// <summary>A clip holding a sine tone at full scale.</summary>
	public static AudioClip Tone(string name, float hertz, float seconds)
	{
		// Clip sets the length and sample rate. The buffer is sized from clip.samples, so one
		// value is written per sample.
		AudioClip clip = Clip(name, seconds);
		var data = new float[clip.samples];
		// Sample i lies at i / frequency seconds, giving a phase of 2π·hertz·i / frequency. At 500
		// Hz, i = frequency / 2000 is a quarter period and yields sin(π/2) = 1. Values stay within
		// −1 to 1, the range SetData accepts.
		for (int i = 0; i < data.Length; i++) data[i] = Mathf.Sin(2 * Mathf.PI * hertz * i / clip.frequency);
		// Writing from offset 0 covers the clip from its start before the clip is returned.
		clip.SetData(data, 0);
		return clip;
	}

	/// <summary>
	/// The in-play feedback the game scene holds: the background's first colour, the multiplier
	/// text, strike lights, gain texts, milestone texts and sounds, and the colour split on a loss.
	/// </summary>
	static void GameEffects()
	{
		// GameScene creates BackgroundColorManager before calling this method, so Find succeeds.
		// Only initialColor is set here; the colour is a dark blue.
		GameObject.Find("BackgroundColorManager").GetComponent<BackgroundColorManager>().initialColor = new Color(0.1f, 0.2f, 0.3f);
		GameObject hud = GameObject.Find("HUD");
		// The HUD object found above is passed as the second argument to each HUD element made
		// here.
		GameObject multiplierText = Obj("MultiplierText", hud);
		multiplierText.AddComponent<TextMesh>();
		multiplierText.AddComponent<MultiplierTextScript>();
		multiplierText.AddComponent<MultiplierPulseOnScore>();
		// Same chain as the Typer: the TextMesh and ScoreTextScript end up on one ScoreText
		// object.
		Obj("ScoreText", hud).AddComponent<TextMesh>().gameObject.AddComponent<ScoreTextScript>();
		hud.AddComponent<ShakeScript>();
		hud.AddComponent<CrashShakeScript>().duration = 1f;
		// Strikes are numbered from one, unlike the visualizer bars: i = 1 to 3 makes Strike1 to
		// Strike3, each with strike equal to its number.
		for (int i = 1; i <= 3; i++)
		{
			GameObject strike = Obj("Strike" + i, hud);
			// Each strike gets a two-element material array, StrikeOff first and StrikeOn second.
			strike.AddComponent<MeshRenderer>().sharedMaterials = new[] { Material("StrikeOff"), Material("StrikeOn") };
			strike.AddComponent<StrikesIndicatorScript>().strike = i;
		}

		GameObject effects = Obj("MultiplierEffects");
		GameObject gained = Prefab("MultiplierGainedText");
		gained.AddComponent<TextMesh>();
		gained.AddComponent<MultiplierDropTextScript>();
		// The spawner keeps the prefab, which was given its TextMesh and MultiplierDropTextScript
		// just above.
		effects.AddComponent<MultiplierTextSpawningScript>().multiplierGainedText = gained;
		effects.AddComponent<RgbaSplitMultiplierLost>();
		effects.AddComponent<StutterMultiplierLostScript>().stutterTime = 0.5f;
		// Both objects are created in PlayerAndPlayfield, which GameScene runs before this method.
		GameObject.Find("ParticleSystem").AddComponent<ParticleSystemScaleSpeedWithMusic>();
		GameObject.Find("MusicPlayer").AddComponent<MultiplierVolumeScript>();

		GameObject milestone = Prefab("MilestoneText");
		milestone.AddComponent<TextMesh>();
		milestone.AddComponent<MeshRenderer>();
		milestone.AddComponent<TextColorScript>();
		milestone.AddComponent<GlowColorScript>();
		milestone.AddComponent<MilestoneTextScript>();
		// Added and then disabled, so Unity sends it no Update until something sets enabled back
		// to true.
		milestone.AddComponent<TextShakeScript>().enabled = false;
		GameObject milestones = Obj("Milestones");
		milestones.AddComponent<AudioSource>().playOnAwake = false;
		milestones.AddComponent<MilestoneTextQueueScript>();
		var manager = milestones.AddComponent<MultiplierMilestoneManager>();
		// The text holds two words and milestoneColors two colours, while milestoneSounds holds
		// one clip.
		manager.milestoneTextAsset = new TextAsset("Good Great");
		manager.milestoneColors = new[] { Color.green, Color.yellow };
		manager.milestoneSounds = new[] { Clip("Milestone", 0.5f) };
		// The milestone prefab, with its text, colour, glow and shake components, is handed to the
		// manager.
		manager.milestoneText = milestone;
		manager.multiplierLostSound = Clip("MultiplierLost", 0.5f);
	}
}
