/*
 * Builds the boot, splash, menu-entry and game scenes, plus the prefabs the game scene hands to
 * its scripts. The menu entry calls Managers, whose objects are each created only when Kept does
 * not report one. GameScene first builds the shared play objects through PlayerAndPlayfield, then
 * its HUD, GameScript and entity prefabs, and calls GameEffects last, because GameEffects finds
 * several of these objects by name. GatePrefab and TriggerPrefab tie each entity script to its
 * Collider1D by setting the collider's baseEntity.
 */
using UnityEngine;

public static partial class Scenes
{
	static void BootScene()
	{
		// Created here without a Kept check, unlike in EffectsScene, which skips it when one is
		// reported.
		Obj("PlayerPrefsManager").AddComponent<PlayerPrefsManager>();
		Obj("SetTargetFps").AddComponent<SetTargetFps>();
		Obj("OptimizeAmazon").AddComponent<OptimizeAmazon>();
		Obj("CrashReportManager").AddComponent<CrashReportManager>();
		Obj("MenuSettings").AddComponent<MenuSettingsScript>().LevelInfo = PlaceholderLevel;
		// Takes the first entry of PlaceholderLevel.Layers, so this line throws if Layers is
		// empty.
		Obj("Boot").AddComponent<Boot>().instantPlayLayer = PlaceholderLevel.Layers[0];
	}

	/// <summary>The first run's splash: its videos, then the menu entry.</summary>
	static void SplashScene()
	{
		var splash = Obj("SplashVideo").AddComponent<SplashVideo>();
		// The name matches the MenuEntryScene method in this class.
		splash.nextScene = "MenuEntryScene";
		splash.videoPaths = new[] { "Splash.mp4" };
	}

	static void MenuEntryScene()
	{
		Managers();
		// The entry scene holds only the managers and this one object, with its direction set to
		// Transition.Down.
		Obj("TransitionToSceneOnAwake").AddComponent<TransitionToSceneOnAwake>().direction = Transition.Down;
	}

	/// <summary>
	/// The objects kept across loads that the menus bring in: the persistent camera and the
	/// managers. Those kept from an earlier visit are not built again.
	/// </summary>
	static void Managers()
	{
		// Everything on the camera is added inside this guard, so a kept camera keeps whatever
		// components and children it already has.
		if (!Kept("Camera"))
		{
			GameObject camera = Obj("Camera");
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			camera.AddComponent<AudioSource>().playOnAwake = false;
			camera.AddComponent<Persistent>();
			// TransitionOut is created first so that it can be assigned to
			// TransitionScript.transitionOut two lines below.
			GameObject transitionOut = Obj("TransitionOut", camera);
			transitionOut.AddComponent<DestroyChildrenOnTransitionEnd>();
			camera.AddComponent<TransitionScript>().transitionOut = transitionOut;
			// Two menu tracks, of 30 and 20 seconds.
			camera.AddComponent<MenuMusic>().menuMusicTracks = new[] { Clip("MenuTrack", 30f), Clip("MenuTrack2", 20f) };
			camera.AddComponent<MenuCameraScript>();
			camera.AddComponent<MenuCameraPersistenceScript>();
			camera.AddComponent<MusicAnalyzer>();
			camera.AddComponent<RgbaSplitEffect>();
			camera.transform.position = new Vector3(0, 0, -10);
		}
		if (!Kept("MultiLanguageProvider"))
		{
			var languages = Obj("MultiLanguageProvider").AddComponent<MultiLanguageProvider>();
			// Each language field gets its own XML asset, loaded by path from src/Languages.
			languages.englishLanguageTextAsset = Asset("src/Languages/English.xml");
			languages.frenchLanguageTextAsset = Asset("src/Languages/French.xml");
			languages.germanLanguageTextAsset = Asset("src/Languages/German.xml");
			languages.spanishLanguageTextAsset = Asset("src/Languages/Spanish.xml");
			languages.norwegianLanguageTextAsset = Asset("src/Languages/Norwegian.xml");
			languages.italianLanguageTextAsset = Asset("src/Languages/Italian.xml");
			languages.russianLanguageTextAsset = Asset("src/Languages/Russian.xml");
			languages.koreanLanguageTextAsset = Asset("src/Languages/Korean.xml");
			languages.chineseLanguageTextAsset = Asset("src/Languages/Chinese.xml");
			languages.japaneseLanguageTextAsset = Asset("src/Languages/Japanese.xml");
		}
		if (!Kept("KissmetricsManager")) Obj("KissmetricsManager").AddComponent<KissmetricsManager>().apiKey = "placeholder-key";
		// SocialManager registers the boards and achievements of the levels in the LevelPack it finds.
		if (!Kept("SocialManager") && !Kept("LevelPack"))
			Obj("LevelPack").AddComponent<LevelPackProvider>().levelPack = PlaceholderPack;
		// This comes after the LevelPack lines, so a new SocialManager and the pack it looks for
		// are made in the same call. When a SocialManager is already kept, no new LevelPack is
		// made.
		if (!Kept("SocialManager")) Obj("SocialManager").AddComponent<SocialManager>();
		if (!Kept("KingManager")) Obj("KingManager").AddComponent<KingManager>();
		if (!Kept("Statistics")) Obj("Statistics").AddComponent<StatisticsScript>();
	}

	static void GameScene()
	{
		// Read once here and handed to GameScript as levelInfo below.
		LevelInfo level = PlaceholderLevel;

		Obj("UniRateManager").AddComponent<UniRate>();
		GameObject player = PlayerAndPlayfield();
		// The player now holds both PlayerPrefsInput, added in PlayerAndPlayfield, and
		// ArrowKeyInput. Each gets its own Clip("Blocked", 0.2f) call.
		player.AddComponent<ArrowKeyInput>().blockedSound = Clip("Blocked", 0.2f);
		player.AddComponent<AutoPilot>();
		// GameEffects later finds this object by name to set its initialColor.
		Obj("BackgroundColorManager").AddComponent<BackgroundColorManager>();
		// GameEffects later finds HUD by name and adds the multiplier, score, shake and strike
		// objects to it.
		GameObject hud = Obj("HUD");
		GameObject crown = Obj("KingIndicator", hud);
		crown.AddComponent<AudioSource>().clip = Clip("King", 1f);
		crown.AddComponent<MeshRenderer>();
		crown.AddComponent<KingIndicator>();
		Obj("ScoreToBeatText", hud).AddComponent<TextMesh>().gameObject.AddComponent<ScoreToBeatText>();
		Obj("ScoreToBeatNotification", hud).AddComponent<ScoreToBeatNotification>();
		PauseHud(hud);

		GameObject game = Obj("Game");
		game.AddComponent<AudioSource>().playOnAwake = false;
		var gameScript = game.AddComponent<GameScript>();
		gameScript.levelInfo = level;
		gameScript.rewindSound = Clip("Rewind", 1f);
		gameScript.triggerText = TriggerTextPrefab();
		// The PercentagePerfectText prefab is made with NextLayerText as its second argument
		// before NextLayerText is handed to GameScript.
		GameObject nextLayerText = Prefab("NextLayerText");
		Prefab("PercentagePerfectText", nextLayerText).AddComponent<TextMesh>();
		gameScript.nextLayerText = nextLayerText;
		game.AddComponent<LeaveOnLevelCleared>().delay = 1f;

		// The controller gets two gate prefabs and two trigger prefabs, each built fresh by the
		// helpers below.
		var entities = Obj("EntityController").AddComponent<EntityControllerScript>();
		entities.fixedGate = GatePrefab<FixedGateScript>("FixedGate");
		entities.clampGate = GatePrefab<ClampGateScript>("ClampGate");
		entities.slowMoTrigger = TriggerPrefab<SlowMoTriggerScript>("SlowMoTrigger");
		entities.bodyDoubleTrigger = TriggerPrefab<BodyDoubleTriggerScript>("BodyDoubleTrigger");
		GameEffects();
	}

	/// <summary>
	/// What every play scene holds: pause, music, collisions, score and multiplier, the particle
	/// systems, and the playfield with the player (its input follows the control scheme in the
	/// prefs) and its avatar. Returns the player.
	/// </summary>
	static GameObject PlayerAndPlayfield()
	{
		// Every play scene gets its own PauseController here.
		Obj("PauseController").AddComponent<PauseControllerScript>();
		GameObject music = Obj("MusicPlayer");
		music.AddComponent<AudioSource>().playOnAwake = false;
		music.AddComponent<MusicScript>();
		Obj("CollisionChecker").AddComponent<CollisionChecker>();
		Obj("ScoreTracker").AddComponent<ScoreTrackerScript>();
		var multiplier = Obj("MultiplierTracker");
		multiplier.AddComponent<AudioSource>().playOnAwake = false;
		// The tracker's AudioSource is set not to play on awake, and its MissedSound gets a
		// half-second clip.
		multiplier.AddComponent<MultiplierTrackerScript>().MissedSound = Clip("Missed", 0.5f);
		// Five objects, each with a bare ParticleSystem. GameEffects later finds the last one,
		// ParticleSystem, by name.
		foreach (string name in new[] { "GateBlockParticleSystemA", "GateBlockParticleSystemB", "GateBlockParticleSystemC", "MultiplierLostParticleSystem", "ParticleSystem" })
			Obj(name).AddComponent<ParticleSystem>();

		GameObject playfield = Obj("Playfield");
		playfield.AddComponent<Playfield>();
		// Scales the playfield by 9 in x and y and leaves z at 1.
		playfield.transform.localScale = new Vector3(9, 9, 1);
		// Each Obj call here passes the previous object as its second argument, chaining
		// Playfield, PlayerObjects, Player and PlayerAvatar.
		GameObject playerObjects = Obj("PlayerObjects", playfield);
		playerObjects.AddComponent<WarpScript>();
		GameObject player = Obj("Player", playerObjects);
		var playerScript = player.AddComponent<PlayerScript>();
		playerScript.redMaterial = Material("Red");
		playerScript.greenMaterial = Material("Green");
		playerScript.blueMaterial = Material("Blue");
		player.AddComponent<PlayerPrefsInput>().blockedSound = Clip("Blocked", 0.2f);
		GameObject avatar = Obj("PlayerAvatar", player);
		avatar.AddComponent<MeshRenderer>();
		avatar.AddComponent<Avatar>();
		// Returned so GameScene can add ArrowKeyInput and AutoPilot to the same object.
		return player;
	}

	static GameObject TriggerTextPrefab()
	{
		// GameScene hands this prefab to GameScript as triggerText.
		GameObject text = Prefab("TriggerText");
		text.AddComponent<TextMesh>();
		text.AddComponent<TriggerText>();
		return text;
	}

	/// <summary>A gate: its script and collider, and the block columns above and below the opening.</summary>
	static GameObject GatePrefab<T>(string name) where T : BaseGate
	{
		// The script is added before the collider so that it can be set as the collider's
		// baseEntity.
		GameObject gate = Prefab(name);
		T script = gate.AddComponent<T>();
		var collider = gate.AddComponent<Collider1D>();
		collider.baseEntity = script;
		// Both blocks are made with the gate as the second argument and point back to the gate
		// script through baseEntityScript.
		GameObject top = Prefab("BlockTop", gate), bottom = Prefab("BlockBottom", gate);
		foreach (GameObject block in new[] { top, bottom })
		{
			block.AddComponent<MeshRenderer>();
			block.AddComponent<FixedGateBlockScript>().baseEntityScript = script;
		}
		// The fixed, clamp and tutorial gates hold the same inspector fields.
		dynamic fields = script;
		// Members on a dynamic are bound at run time: a T that lacks one of these fields still
		// compiles, but this assignment then throws a RuntimeBinderException.
		fields.collider1d = collider;
		fields.fixedGateBlockTop = top;
		fields.fixedGateBlockBottom = bottom;
		// Every gate gets the same three size materials, SizeA to SizeC.
		fields.materialSizeA = Material("SizeA");
		fields.materialSizeB = Material("SizeB");
		fields.materialSizeC = Material("SizeC");
		return gate;
	}

	static GameObject TriggerPrefab<T>(string name) where T : BaseEntity
	{
		// Unlike a gate, a trigger gets its MeshRenderer on the prefab itself and has no child
		// blocks.
		GameObject trigger = Prefab(name);
		trigger.AddComponent<MeshRenderer>();
		T script = trigger.AddComponent<T>();
		var collider = trigger.AddComponent<Collider1D>();
		collider.baseEntity = script;
		// isTrigger marks this collider as a trigger; the gate colliders leave it unset.
		collider.isTrigger = true;
		return trigger;
	}
}
