using UnityEngine;
using System.Collections;
using System.IO;

public sealed class LevelPortalGeneratorStreamed : MonoBehaviour
{
    public GameObject levelPortalPrefab;
    private StreamedLevelPack[] levelPacks;
    
	/// <summary>
	/// Downloads the clip at url and hands it to result once the download is done; callers yield on
	/// this coroutine so they have the clip before going on.
	/// </summary>
	private IEnumerator loadClip(string url, bool is3d, System.Action<AudioClip> result)
	{
			WWW www = new WWW(url);
			// Waits for the download to finish before reading the clip.
			yield return www;
			result(www.GetAudioClip(is3d));
	}

	private IEnumerator Start()
	{
        // A fixed absolute path on device storage is scanned.
        var musicFolder = new DirectoryInfo("/mnt/sdcard/SDM");

		// Without the folder or a pack folder in it nothing is built and no camera focus is set.
		if (!musicFolder.Exists || musicFolder.GetDirectories().Length == 0)
		{
			yield break;
		}

        // Only the first directory returned is used as the pack; other pack folders are ignored.
        var packs = musicFolder.GetDirectories();
        var pack = packs[0];
        // Song folders without an mp3 have no song to play and get no portal.
        var songs = System.Array.FindAll(pack.GetDirectories(), folder => folder.GetFiles("*.mp3").Length > 0);

		// A single pack holds every song found.
		levelPacks = new StreamedLevelPack[1];
		
		var levelPack = new StreamedLevelPack();
		levelPacks[0] = levelPack;
				
		// Sized from the song folders that passed the mp3 filter, so every slot is filled below.
		levelPack.levels = new StreamedLevelInfo[songs.Length];

		for (int i = 0; i < songs.Length; i++)
		{
			var song = songs[i];
			
			var layers = song.GetFiles("*.txt");
			var mp3s = song.GetFiles("*.mp3");
            // Picks the song file. With files listed as preview.mp3 then song.mp3 it takes
            // song.mp3; with song.mp3 then preview.mp3 it also takes song.mp3; with a single mp3
            // it takes that one.
            var music = mp3s.Length >= 2 && mp3s[1].Name != "preview.mp3" ? mp3s[1] : mp3s[0];
            var preview = song.GetFiles("preview.mp3");

			levelPack.levels[i] = new StreamedLevelInfo();

            levelPack.levels[i].Name = song.Name;
            levelPack.levels[i].mp3path = music.FullName;
            // Without exactly one preview.mp3, the song itself serves as the preview.
            levelPack.levels[i].previewPath = preview.Length == 1 ? preview[0].FullName : music.FullName;
            levelPack.levels[i].layerPaths = System.Array.ConvertAll(layers, layer => layer.FullName);
			levelPack.levels[i].Hash = "blam";
			// Completing a streamed level unlocks nothing.
			levelPack.levels[i].providesLockCode = string.Empty;

			// The callback writes into levels[i] while the outer coroutine waits on this one, so i
			// still names the current song when the callback runs.
			yield return StartCoroutine(loadClip("file://" + music.FullName, false,
				value => {
					levelPack.levels[i].StreamedSong = value;
				}));
            // The preview clip is loaded as 3D; the song is loaded as 2D.
            if(preview.Length == 1) {
                yield return StartCoroutine(loadClip("file://" + preview[0].FullName, true, value => {
						levelPack.levels[i].audioPreview = value;
					}));
            }else{
                yield return StartCoroutine(loadClip("file://" + music.FullName, true, value => {
						levelPack.levels[i].audioPreview = value;
					}));
            }

			// Layer files are read in the order GetFiles returns them and kept as in-memory
			// streams.
			levelPack.levels[i].StreamedLayers = new MemoryStream[layers.Length];
			for (int j = 0; j < layers.Length; j++)
			{
				var layerWWW = new WWW("file://" + layers[j].FullName);
				// Each layer must finish downloading before its bytes are read.
				yield return layerWWW;
				levelPack.levels[i].StreamedLayers[j] = new MemoryStream(layerWWW.bytes);
			}
		}

		// Portals are made only after every song and layer above has loaded.
		var levelPortals = new GameObject[levelPack.levels.Length];

		for (int i = 0; i < levelPack.levels.Length; i++)
		{
			var levelInfo = levelPack.levels[i];
			
			var levelPortal = Instantiate(levelPortalPrefab) as GameObject;
			GameObject.Find("ScrollBar").GetComponent<ScrollBarScript>().AddElement(levelPortal);
			levelPortal.transform.parent = transform;
			// Placed under this object 200 units apart along x, so the portal with i = 2 sits at x
			// = 400.
			levelPortal.transform.localPosition = new Vector3(i * 200.0f, 0.0f, 0.0f);
			levelPortal.transform.localRotation = Quaternion.identity;
			levelPortal.name = "LevelPortal_" + levelInfo.Name;
			levelPortal.GetComponent<LevelPortal>().levelInfo = levelInfo;
			// The streamed prefab plays its preview from its own AudioSource rather than from a
			// child.
			var audioPreview = levelPortal.audio;
			audioPreview.clip = levelInfo.audioPreview;
			audioPreview.Play();
			levelPortal.FindInChildren("TitleText").GetComponent<TextMesh>().text = '"' + levelInfo.Name + '"';
			// Titles longer than 18 characters are shrunk to 0.4 scale; the check counts the name
			// without the added quotes.
			if(levelInfo.Name.Length > 18){
				levelPortal.FindInChildren("TitleText").transform.localScale = new Vector3(0.4f, 0.4f, 1.0f);
			}
			levelPortal.FindInChildren("ArtistText").GetComponent<TextMesh>().text = levelInfo.Artist;
            var difficultyText = levelPortal.FindInChildren("DifficultyText");
            SetupDifficultyText(levelInfo.Difficulty, difficultyText);

			var switchActive = levelPortal.FindInChildren("Lock").GetComponent<SwitchActiveByLockCode>();
			// The lock, the difficulty text and the play button all share the level's Hash as
			// their lock code.
			switchActive.lockCode = levelInfo.Hash;
			var switchActive2 = levelPortal.FindInChildren("DifficultyText").GetComponent<SwitchActiveByLockCode>();
			switchActive2.lockCode = levelInfo.Hash;
			var switchActive3 = levelPortal.FindInChildren("PlayButton").GetComponent<SwitchActiveByLockCode>();
			switchActive3.lockCode = levelInfo.Hash;

			// Uses this file's own overload, which searches only the streamed levels.
			SetupInstructionsText(levelInfo, levelPack.levels, levelPortal.FindInChildren("InstructionsText"));
            
            levelPortals[i] = levelPortal;
		}

        // Links neighbours for camera navigation. The first portal hides its left button and the
        // last hides its right, so a single portal hides both.
        for (int i = 0; i < levelPortals.Length; i++)
        {
            var focusPoint = levelPortals[i].GetComponent<MenuCameraFocusPoint>();

            if (i > 0) {
                focusPoint.focusPointLeft = levelPortals[i - 1];
            }
            else {
                levelPortals[i].FindInChildren("LeftButton").SetActive(false);
            }

            if (i < levelPortals.Length - 1) {
                focusPoint.focusPointRight = levelPortals[i + 1];
            }
            else {
                levelPortals[i].FindInChildren("RightButton").SetActive(false);
            }
        }
        
		// Starts the camera on the first portal; with no song folders no camera focus is set.
		if (levelPortals.Length > 0)
		{
			GameObject.Find("Camera").GetComponent<MenuCameraScript>().Focus(levelPortals[0].GetComponent<MenuCameraFocusPoint>());
		}
	}

	/// <summary>
	/// Writes a fixed English difficulty name and, for 0 to 6, the same colours and glow ranges as
	/// the bundled portals; difficulty 6 also enables shaking.
	/// </summary>
	private static void SetupDifficultyText(int difficulty, GameObject gameObject)
	{
		var text = GetDifficultyName(difficulty);
		gameObject.GetComponent<TextMesh>().text = text;

		switch (difficulty)
		{
		    case 0:
                // Super easy => Color(0, 255, 180, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(0.0f, 1.0f, 180.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(0.0f, 206.0f/255.0f, 120.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(0.0f, 223.0f/255.0f, 64.0f/255.0f, 1.0f);
                break;
		    case 1:
                // Easy => Color(0, 255, 62, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(0.0f, 1.0f, 62.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(0.0f, 206.0f/255.0f, 79.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(0.0f, 223.0f/255.0f, 29.0f/255.0f, 1.0f);
                break;
		    case 2:
                // Medium => Color(255, 209, 180, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(1.0f, 209.0f/255.0f, 180.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(206.0f/255.0f, 160.0f/255.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(223.0f/255.0f, 70.0f/255.0f, 0.0f, 1.0f);
                break;
		    case 3:
                // Hard => Color(174, 37, 0, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(174.0f/255.0f, 37.0f/255.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(206.0f/255.0f, 39.0f/255.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(1.0f, 80.0f/255.0f, 0.0f, 1.0f);
                break;
		    case 4:
                // Super Hard => Color(255, 37, 0, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(1.0f, 37.0f/255.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(206.0f/255.0f, 0.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(1.0f, 80.0f/255.0f, 0.0f, 1.0f);
                break;
		    case 5:
                // Ultra Hard => Color(255, 64, 0, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(1.0f, 64.0f/255.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(206.0f/255.0f, 0.0f, 0.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(1.0f, 80.0f/255.0f, 0.0f, 1.0f);
                break;
		    case 6:
                // Impossible => Color(230, 14, 64, 255)
                gameObject.GetComponent<TextColorScript>().TextColor = new Color(230.0f/255.0f, 14.0f/255.0f, 64.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMin = new Color(206.0f/255.0f, 0.0f, 48.0f/255.0f, 1.0f);
                gameObject.GetComponent<GlowPulseScript>().GlowColorMax = new Color(223.0f/255.0f, 0.0f, 173.0f/255.0f, 1.0f);
                // Add shake effect too
                gameObject.GetComponent<TextShakeScript>().enabled = true;
				break;
        }
	}

    /// <summary>
    /// Values outside 0 to 6 read "Unknown".
    /// </summary>
    private static string GetDifficultyName(int difficulty)
    {
        switch (difficulty)
        {
            case 0:
                return "Super Easy";
            case 1:
                return "Easy";
            case 2:
                return "Medium";
            case 3:
                return "Hard";
            case 4:
                return "Super Hard";
            case 5:
                return "Ultra Hard";
            case 6:
                return "Impossible";
            default:
                return "Unknown";
        }
    }

    /// <summary>
    /// Takes the first level whose provided code equals the required one; without a match the text
    /// shows the defaults, "???" and a threshold of 1000.
    /// </summary>
    private static void SetupInstructionsText(LevelInfo levelInfo, LevelInfo[] levels, GameObject gameObject)
    {
        var levelName = "???";
        long scoreThreshold = 1000;

        foreach (var provider in levels)
        {
            if (provider.providesLockCode == levelInfo.requiredLockCode)
            {
                levelName = provider.Name;
                scoreThreshold = provider.ScoreThreshold;
                break;
            }
        }

        // For a match named Intro with threshold 5000, this gives "Score ", the formatted 5000, a
        // line break and "on Intro".
        gameObject.GetComponent<TextMesh>().text = "Score " + Util.FormatScore(scoreThreshold) + " \non " + levelName;
    }
}
