using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The tutorial: the play objects, and the Tutorial object holding the step script, the gate
	/// controller and one stage script per step, with the prefabs each stage shows.
	/// </summary>
	static void TutorialScene()
	{
		PlayObjects();
		GameObject.Find("PlayerObjects").GetComponent<WarpScript>().openOnAwake = false;

		GameObject tutorial = Obj("Tutorial");
		tutorial.AddComponent<AudioSource>().playOnAwake = false;
		var script = tutorial.AddComponent<TutorialScript>();
		script.tutorialText = Obj("TutorialText");
		script.tutorialText.AddComponent<TextMesh>();
		script.progressText = Obj("TutorialProgressText");
		script.progressText.AddComponent<TextMesh>();
		script.tutorialMusic = Clip("TutorialMusic", 60f);
		script.holdCompleteSound = Clip("HoldComplete", 0.5f);
		script.passedGate = Clip("PassedGate", 0.3f);
		GameObject gate = GatePrefab<TutorialGate>("TutorialGate");
		tutorial.AddComponent<TutorialGateController>().tutorialGate = gate;

		var stage1 = tutorial.AddComponent<TutorialStage1>();
		stage1.thumbTargetsPrefab = Prefab("ThumbTargets");
		ThumbTargetPrefab("ThumbTargetLeft", stage1.thumbTargetsPrefab, -3f);
		ThumbTargetPrefab("ThumbTargetRight", stage1.thumbTargetsPrefab, 3f);
		stage1.holdDevicePrefab = Prefab("HoldDevice");
		stage1.holdCompleteSound = script.holdCompleteSound;
		tutorial.AddComponent<TutorialStage2>().thumbAnimLeftPrefab = SliderPrefab("ThumbAnimLeft");
		GameObject thumbAnimRight = SliderPrefab("ThumbAnimRight");
		tutorial.AddComponent<TutorialStage3>().thumbAnimRightPrefab = thumbAnimRight;
		tutorial.AddComponent<TutorialStage4>().thumbAnimRightPrefab = thumbAnimRight;
		tutorial.AddComponent<TutorialStage5>().thumbAnimRightPrefab = thumbAnimRight;
		tutorial.AddComponent<TutorialStage6>().multiplierWarningArrowPrefab = Prefab("MultiplierWarningArrow");
		var stage7 = tutorial.AddComponent<TutorialStage7>();
		stage7.blinkingArrowPrefab = Prefab("BlinkingArrow");
		stage7.gatesProgress = Obj("GatesProgress");
		stage7.gatesProgress.AddComponent<TextMesh>();
		var slider = stage7.gatesProgress.AddComponent<SliderScript>();
		slider.startOnAwake = false;
		slider.optionalTarget = new Vector3(0, -1, 0);
		stage7.beats = Clip("Beats", 2f);
		tutorial.AddComponent<TutorialStage8>();
	}

	/// <summary>
	/// The endless run: the play objects, the gate prefabs, and the loader with the beat template
	/// layer, the looping song, the retry button and the timer, counter and record texts.
	/// </summary>
	static void EndlessScene()
	{
		PlayObjects();
		var entities = Obj("EntityController").AddComponent<EntityControllerScript>();
		entities.fixedGate = GatePrefab<FixedGateScript>("FixedGate");
		entities.clampGate = GatePrefab<ClampGateScript>("ClampGate");

		var loader = Obj("EndlessGateLoader").AddComponent<EndlessGateLoader>();
		loader.endlessLevelFile = Asset("src/Levels/Placeholder1.txt");
		// The last beat of the template is at 24 s.
		loader.endlessMusic = Clip("EndlessMusic", 26f);
		loader.retryButton = Obj("RetryButton");
		var slider = loader.retryButton.AddComponent<SliderScript>();
		slider.startOnAwake = false;
		slider.optionalTarget = new Vector3(0, 3, 0);
		loader.retryButton.transform.position = new Vector3(0, -5, 0);
		GameObject box = Obj("ButtonBox", loader.retryButton);
		box.AddComponent<MeshRenderer>();
		box.AddComponent<MeshButtonScript>();
		foreach (string text in new[] { "EndlessTimer", "PerfectGateCounter", "PerfectGateRecord" })
			Obj(text).AddComponent<TextMesh>();
		loader.endlessTimer = GameObject.Find("EndlessTimer");
		loader.perfectGateCounter = GameObject.Find("PerfectGateCounter");
		loader.perfectGateRecord = GameObject.Find("PerfectGateRecord");
	}

	/// <summary>
	/// What the tutorial and the endless run share with GameScene: the kept managers and prefs,
	/// pause, music, collisions, score, multiplier, gate particles, the playfield and the player,
	/// whose input follows the control scheme in the prefs.
	/// </summary>
	static void PlayObjects()
	{
		Managers();
		if (!Kept("PlayerPrefsManager")) Obj("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		PlayerAndPlayfield();
	}

	static void ThumbTargetPrefab(string name, GameObject parent, float x)
	{
		GameObject target = Prefab(name, parent);
		target.transform.localPosition = new Vector3(x, -2, 0);
		var script = target.AddComponent<ThumbTarget>();
		script.meshRenderer = target.AddComponent<MeshRenderer>();
		script.text = target.AddComponent<TextMesh>();
	}

	static GameObject SliderPrefab(string name)
	{
		GameObject prefab = Prefab(name);
		prefab.AddComponent<SliderScript>().optionalTarget = new Vector3(0, 1, 0);
		return prefab;
	}
}
