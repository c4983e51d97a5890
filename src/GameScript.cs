/*
 * Runs one level. It picks the level data, loads each layer's binary entity file into the entity
 * controller, restarts the music for every layer, and ends the level after three imperfect gates
 * in total. Awake wires handlers onto the entity controller's gate and layer events and onto
 * LevelCompleted. Start then resets the counters and loads the first layer. Each cleared layer may
 * unlock a per-layer achievement and then calls tryNextLayer, which either raises LevelCompleted
 * or loads the next layer. Achievement IDs are picked by whether the device model contains
 * "amazon".
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Linq;

public sealed class GameScript : MonoBehaviour {
	public LevelInfo levelInfo;
	public GameObject triggerText;
	public GameObject nextLayerText;
	public AudioClip rewindSound;
	private int currentLayerIndex;
	/// <summary>
	/// Index of the layer the next tryNextLayer call loads. It stops advancing at the last layer,
	/// so that layer repeats until the level ends.
	/// </summary>
	private int nextLayerIndex;
	/// <summary>
	/// Counts the layers tryNextLayer has loaded, the first included. It is sent with the metrics,
	/// and once above zero it makes tryNextLayer show the strikes-left text.
	/// </summary>
	private int layersCompleted;
	private EntityControllerScript entityController;
	private MultiplierTrackerScript multiplierTracker;
	
	// starts true, gets set to false on crashing a gate or on passing one with a size above 0.
	private bool alwaysSizeSmall;
	
	/// <summary>
	/// Raised by tryNextLayer at three strikes and by the M key in Update. The handler added in
	/// Awake unlocks the end-of-level achievements and sends metrics.
	/// </summary>
	public event System.Action LevelCompleted;
	
	public static int GridHeight = 9;
	public static float BaseSpeed = 1.5f;
	
	public int CurrentLayer {
		get { return currentLayerIndex; }
	}
	public int LayersCompleted {
		get { return layersCompleted; }
	}
	
	public bool Streamed {
		get {
			// Every streamed code path casts levelInfo to StreamedLevelInfo behind this check.
			return levelInfo.type == LevelInfo.InfoType.Streamed;
		}
	}
	
	// Use this for initialization
	private void Awake() {
		Services.Reset();
		GameObject menuSettings = GameObject.Find("MenuSettings");
		// Level data chosen in the menu replaces the inspector value, except in the demo scene or
		// when no MenuSettings object exists.
		if (menuSettings != null && Application.loadedLevelName != "DemoScene") {
			this.levelInfo = menuSettings.GetComponent<MenuSettingsScript>().LevelInfo;
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		entityController = GameObject.Find("EntityController").GetComponent<EntityControllerScript>();
		multiplierTracker = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
		
		entityController.OnPassedGate += (int playerSize) => {
			if (playerSize > 0) {
				alwaysSizeSmall = false;
			}
		};
		
		entityController.OnCrashedGate += () => {
			alwaysSizeSmall = false;
		};
		
		
		ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
		
		// currentLayerIndex still holds the cleared layer here, because tryNextLayer only updates
		// it afterward. Layers 0, 1 and 2 each have their own achievement for a layer with no
		// imperfect gates. The non-empty test always checks the default ID, even when the other
		// branch's ID is used.
		entityController.LayerCleared += () => {
			if (currentLayerIndex == 0 && multiplierTracker.ImperfectGateCount == 0 && levelInfo.googlePlayAchievementId != string.Empty) {
				IAchievementBinary achievement1 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetBinaryAchievement(levelInfo.amazonAchievement1Id) : social.GetBinaryAchievement(levelInfo.googlePlayAchievementId);
				achievement1.Unlock();
			}
			if (currentLayerIndex == 1 && multiplierTracker.ImperfectGateCount == 0 && levelInfo.googlePlayAchievement2Id != string.Empty) {
				IAchievementBinary achievement2 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetBinaryAchievement(levelInfo.amazonAchievement2Id) : social.GetBinaryAchievement(levelInfo.googlePlayAchievement2Id);
				achievement2.Unlock();
			}
			if (currentLayerIndex == 2 && multiplierTracker.ImperfectGateCount == 0 && levelInfo.googlePlayAchievement3Id != string.Empty) {
				IAchievementBinary achievement3 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetBinaryAchievement(levelInfo.amazonAchievement3Id) : social.GetBinaryAchievement(levelInfo.googlePlayAchievement3Id);
				achievement3.Unlock();
			}
			
			tryNextLayer();
		};
		
		LevelCompleted += () => {
			PlayerPrefsManager playerPrefs = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
			if (alwaysSizeSmall) {
				IAchievementBinary achievement = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetBinaryAchievement("sizedoesmatter_achievements_doessizematter") : social.GetBinaryAchievement(Constants.Social.GooglePlay.Achievements.DoesSizeMatterId);
				achievement.Unlock();
			}
			// A level that ends with PerfectGateCount at zero unlocks a separate achievement.
			if (multiplierTracker.PerfectGateCount == 0) {
				IAchievementBinary achievement = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetBinaryAchievement("sizedoesmatter_achievements_wreckingball") : social.GetBinaryAchievement(Constants.Social.GooglePlay.Achievements.WreckingBallId);
				achievement.Unlock();
			}
			
			// These four counters each advance by one on every level end, whatever the result.
			IAchievementIncremental achievement1 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetIncrementalAchievement("sizedoesmatter_achievements_enjoy") : social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.EnjoyId);
			achievement1.AddProgress(1);
			IAchievementIncremental achievement2 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetIncrementalAchievement("sizedoesmatter_achievements_persistent") : social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.PersistentId);
			achievement2.AddProgress(1);
			IAchievementIncremental achievement3 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetIncrementalAchievement("sizedoesmatter_achievements_numberonefan") : social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.NumberOneFanId);
			achievement3.AddProgress(1);
			IAchievementIncremental achievement4 = (SystemInfo.deviceModel.ToLower().Contains("amazon")) ? social.GetIncrementalAchievement("sizedoesmatter_achievements_addict") : social.GetIncrementalAchievement(Constants.Social.GooglePlay.Achievements.AddictId);
			achievement4.AddProgress(1);
			
			// Metrics go out only when the OptOutMetrics pref reads 0. Two events are sent: a
			// general one carrying the hash as a property, and one whose name and keys carry the
			// hash as a suffix, such as "score-" plus the hash.
			if (playerPrefs.GetInt("OptOutMetrics") == 0) {
				KissmetricsManager kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
				ScoreTrackerScript scoreTracker = GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>();
				var properties = new Dictionary<string, string>();
				properties.Add("level-hash", levelInfo.Hash);
				properties.Add("score", scoreTracker.Score.ToString());
				properties.Add("max-multiplier", multiplierTracker.MaxMultiplier.ToString());
				properties.Add("layers-completed", layersCompleted.ToString());
				kissmetricsManager.Report("level-clear", properties);
				
				properties = new Dictionary<string, string>();
				properties.Add("score-" + levelInfo.Hash, scoreTracker.Score.ToString());
				properties.Add("max-multiplier-" + levelInfo.Hash, multiplierTracker.MaxMultiplier.ToString());
				properties.Add("layers-completed-" + levelInfo.Hash, layersCompleted.ToString());
				kissmetricsManager.Report("level-clear-" + levelInfo.Hash, properties);
			}
		};
	}
	
	private void Start() {
		// Counters are reset here, after Awake has wired every handler. alwaysSizeSmall starts
		// true, so only the gate events can clear it.
		currentLayerIndex = 0;
		nextLayerIndex = 0;
		layersCompleted = 0;
		alwaysSizeSmall = true;
		tryNextLayer();
		// These lines run after tryNextLayer has already set introTime to 2 plus the level's intro
		// and called Play. The first layer therefore gets the level's own intro time, while later
		// layers keep the added 2.
		Services.MusicScript.outroTime = levelInfo.outroTime;
		Services.MusicScript.introTime = levelInfo.introTime;
		// Streamed levels take their song from StreamedLevelInfo; the others use the song clip.
		Services.MusicScript.Load(Streamed ? ((StreamedLevelInfo)levelInfo).StreamedSong : levelInfo.song);
	}
	
	private void Update() {
		// The event is raised on every frame the M key is held.
		if (Input.GetKey(KeyCode.M)) {
			LevelCompleted();
		}
	}
	
	
	private void tryNextLayer() {
		// Three imperfect gates in total end the level instead of loading another layer. Because
		// this check comes first, strikesLeft below is always at least 1.
		if (multiplierTracker.TotalImperfectGateCount >= 3) {
			LevelCompleted();
			return;
		}
		
		
		PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		// The level is marked played under its hash plus "Played". A key that already exists is
		// left as it is.
		string levelPlayedKey = levelInfo.Hash + "Played";
		if (!playerPrefsManager.HasKey(levelPlayedKey)) {
			playerPrefsManager.SetInt(levelPlayedKey, 1);
		}
		
		// UnityEngine.Object converts to true only while the component exists and has not been
		// destroyed.
		if (playerPrefsManager) {
			Services.MusicScript.Stop();
		}
		
		
		// currentLayerIndex is set before loading, so the LayerCleared handlers see the layer
		// being played.
		currentLayerIndex = nextLayerIndex;
		
		if (Streamed) {
			LoadSMDFromMS(((StreamedLevelInfo)levelInfo).StreamedLayers[nextLayerIndex]);
		} else {
			LoadSMD(levelInfo.Layers[nextLayerIndex]);
		}
		
		Services.MusicScript.startAutomatically = true;
		Services.MusicScript.introTime = 2f + levelInfo.introTime;
		Services.MusicScript.Play();
		
		// From the second layer on, a text shows the strikes left and the rewind sound plays. For
		// example, one imperfect gate so far gives 3 - 1 = 2 and the plural "StrikesLeft" text.
		if (layersCompleted > 0) {
			GameObject nextLayerText = MonoBehaviour.Instantiate(this.nextLayerText) as GameObject;
			int strikesLeft = 3 - multiplierTracker.TotalImperfectGateCount;
			MultiLanguage multiLanguage = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>().MultiLanguage;
			nextLayerText.FindInChildren("PercentagePerfectText").GetComponent<TextMesh>().text = strikesLeft + " " + (strikesLeft == 1 ? multiLanguage.GetText("StrikeLeft") : multiLanguage.GetText("StrikesLeft"));
			audio.PlayOneShot(rewindSound);
		}
		layersCompleted++;
		// nextLayerIndex advances but is clamped to the last layer. With three layers the loads go
		// 0, 1, 2, 2, 2 and so on until three strikes end the level.
		if (levelInfo.type == LevelInfo.InfoType.Streamed) {
			StreamedLevelInfo streamedLevelInfo = (StreamedLevelInfo)levelInfo;
			if (nextLayerIndex < streamedLevelInfo.StreamedLayers.Length - 1) {
				nextLayerIndex++;
			}
		}
		else {
			if (nextLayerIndex < levelInfo.Layers.Length - 1) {
				nextLayerIndex++;
			}
		}
		multiplierTracker.NextLayer();
	}
	
	/// <summary>
	/// A null asset logs an error and leaves the current entities as they are. Otherwise its bytes
	/// are wrapped in a stream and passed to LoadSMDFromMS.
	/// </summary>
	public void LoadSMD(TextAsset textAsset) {
		if (textAsset == null) {
			Debug.LogError("The supplied TextAsset is null! ");
			return;
		}
		MemoryStream ms = new MemoryStream(textAsset.bytes);
		LoadSMDFromMS(ms);
	}
	
	/// <summary>
	/// Parses a whole layer file and replaces the controller's entity list with its entities. All
	/// integers are big-endian and are converted with NetworkToHostOrder. Each string is a 16-bit
	/// length followed by that many characters, decoded with the reader's default UTF-8. The header
	/// values are read only to move past them.
	/// </summary>
	public void LoadSMDFromMS(MemoryStream memoryStream, bool songFromSMD = true) {
		// Seeking to 0 lets the same stream be parsed again when the last streamed layer repeats.
		memoryStream.Seek(0, SeekOrigin.Begin);
		
		entityController.ClearEntities();
		
		BinaryReader br = new BinaryReader(memoryStream);
		
		// Header
		int headerSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt16());
		char[] header = br.ReadChars(headerSize);
		
		int semanticSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt16());
		char[] version = br.ReadChars(semanticSize);
		
		int hashSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt16());
		char[] hash = br.ReadChars(hashSize);
		
		int nameSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt16());
		char[] name = br.ReadChars(nameSize);
		
		// marksSize and songProps are 32-bit values sitting between the string fields.
		int marksSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32());
		int artistNameSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt16());
		char[] artistName = br.ReadChars(artistNameSize);
		int songProps = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32());
		
		// Body
		while (br.BaseStream.Position != br.BaseStream.Length) {
			byte entityTypeByte = br.ReadByte();
			int time = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32());
			float speed = ReadSingle(br.ReadBytes(4), 0, false);
			int propSize = System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32());
			parseEntity(br, (EntityType)entityTypeByte, time, speed, propSize);
		}
		
		// Sorting by time lets the controller take entities in time order whatever the file order.
		// List.Sort is not stable, so entities with equal times may swap places.
		entityController.entityDefs.Sort((d1, d2) => d1.time.CompareTo(d2.time));
		entityController.IsLayerCleared = false;
	}
	
	/// <summary>
	/// Known types read their fixed property fields and ignore propsize. Unknown types log an error
	/// and skip propsize bytes, so the next record still starts at the right position.
	/// </summary>
	private void parseEntity(BinaryReader br, EntityType type, int time, float speed, int propsize) {
		switch (type) {
		// A fixed gate carries two 32-bit values, a clamp gate carries two 32-bit values and a
		// big-endian float, and each trigger carries one 32-bit value.
		case EntityType.FixedGate:
			FixedGateDef fixedGateDef = new FixedGateDef(type, time, speed, System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32()), System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32()));
			entityController.entityDefs.Add(fixedGateDef);
			break;
		
		case EntityType.ClampGate:
			ClampGateDef clampGateDef = new ClampGateDef(type, time, speed, System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32()), System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32()), ReadSingle(br.ReadBytes(4), 0, false));
			entityController.entityDefs.Add(clampGateDef);
			break;
		
		case EntityType.SlowMoTrigger:
			SlowMoTriggerDef slowMoTriggerDef = new SlowMoTriggerDef(type, time, speed, System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32()));
			entityController.entityDefs.Add(slowMoTriggerDef);
			break;
		
		case EntityType.BodyDoubleTrigger:
			BodyDoubleTriggerDef bodyDoubleTriggerDef = new BodyDoubleTriggerDef(type, time, speed, System.Net.IPAddress.NetworkToHostOrder(br.ReadInt32()));
			entityController.entityDefs.Add(bodyDoubleTriggerDef);
			break;
		
		default:
			Debug.LogError("Could not parse entity of type " + type);
			br.ReadBytes(propsize);
			break;
		}
	}
	
	/// <summary>
	/// Turns four bytes into a float, reversing them in place when their order differs from the
	/// host's, so the passed array is changed. For example, big-endian 3F C0 00 00 becomes 00 00 C0
	/// 3F on a little-endian host and reads as 1.5.
	/// </summary>
	private static float ReadSingle (byte[] data, int offset, bool littleEndian) {
		if (System.BitConverter.IsLittleEndian != littleEndian)
		{
			byte temp;
			
			temp = data[offset];
			data[offset] = data[offset + 3];
			data[offset + 3] = temp;
			
			temp = data[offset + 1];
			data[offset + 1] = data[offset + 2];
			data[offset + 2] = temp;
		}

		return System.BitConverter.ToSingle(data, offset);
	}
}
