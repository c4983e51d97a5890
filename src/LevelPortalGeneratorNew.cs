/*
 * Builds one level portal for each level of the scene's level pack and adds each portal to the
 * scroll bar in pack order. Each portal gets its LevelInfo, a playing audio preview, title and
 * artist text, and difficulty text styled by level. It also gets lock-code bindings on the
 * difficulty text and the lock, unlock instructions, and the new-level icon's level.
 * SetupInstructionsText is public and static and looks up the level pack and language provider
 * itself, so it can be called on any text object once those scene objects exist.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class LevelPortalGeneratorNew : MonoBehaviour
{
    public GameObject levelPortalPrefab;
    
	private void Start()
	{
		var levelPack = GameObject.Find("LevelPack").GetComponent<LevelPackProvider>().levelPack;
		var scrollBar = GameObject.Find("ScrollBar").GetComponent<ScrollBarScript>();
		
		// Holds the created portals by index, one slot per pack level.
		var levelPortals = new GameObject[levelPack.levels.Length];
		
		for (int i = 0; i < levelPack.levels.Length; i++)
		{
			var levelInfo = levelPack.levels[i];
			
			var levelPortal = Instantiate(levelPortalPrefab) as GameObject;
			// Added to the scroll bar straight after creation; the scroll bar's order follows the
			// pack's level order.
			scrollBar.AddElement(levelPortal);
			levelPortal.name = "LevelPortal_" + levelInfo.Hash;
			var levelPortalScript = levelPortal.GetComponent<LevelPortal>();
			levelPortalScript.levelInfo = levelInfo;
			var audioPreview = levelPortal.FindInChildren("AudioPreview");
			audioPreview.audio.clip = levelInfo.audioPreview;
			// The preview starts playing on each portal as soon as the portal is built.
			audioPreview.audio.Play();
			levelPortal.FindInChildren("TitleText").GetComponent<TextMesh>().text = '"' + levelInfo.Name + '"';
			levelPortal.FindInChildren("ArtistText").GetComponent<TextMesh>().text = levelInfo.Artist;
            var difficultyText = levelPortal.FindInChildren("DifficultyText");

			// The difficulty text and the lock below are bound to the same required lock code.
			var switchActive = difficultyText.GetComponent<SwitchActiveByLockCode>();
			switchActive.lockCode = levelInfo.requiredLockCode;
			
            SetupDifficultyText(levelInfo.Difficulty, difficultyText);
			
			var switchActive2 = levelPortal.FindInChildren("Lock").GetComponent<SwitchActiveByLockCode>();
			switchActive2.lockCode = levelInfo.requiredLockCode;
			
			SetupInstructionsText(levelInfo, levelPortal.FindInChildren("InstructionsText"));
			levelPortal.FindInChildren("NewLevelIcon").GetComponent<NewLevelIcon>().levelInfo = levelInfo;
            
            levelPortals[i] = levelPortal;
		}
	}

	/// <summary>
	/// Sets the text id and, for difficulties 0 to 6, the text colour and the glow pulse range;
	/// difficulty 6 also turns on the shake script. Any other value gets an empty text id and keeps
	/// the prefab's colours.
	/// </summary>
	private static void SetupDifficultyText(int difficulty, GameObject gameObject)
	{
        // The text id comes from GetDifficultyTextId; the colours below are set only on a matching
        // case.
        gameObject.GetComponent<SetTextMultiLanguage>().TextId = GetDifficultyTextId(difficulty);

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
    /// Maps difficulty 0 to 6 to language text ids, for example 3 to DifficultyHard; any other
    /// value gives string.Empty.
    /// </summary>
    private static string GetDifficultyTextId(int difficulty)
    {
        switch (difficulty)
        {
            case 0:
                return "DifficultySuperEasy";
            case 1:
                return "DifficultyEasy";
            case 2:
                return "DifficultyMedium";
            case 3:
                return "DifficultyHard";
            case 4:
                return "DifficultySuperHard";
            case 5:
                return "DifficultyUltraHard";
            case 6:
                return "DifficultyImpossible";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Writes which score unlocks the level. A level with an empty required lock code shows "?",
    /// and so does one whose code no pack level provides. Otherwise each providing level adds its
    /// formatted ScoreThreshold, the localized ScoreThresholdOn word and its quoted name. With two
    /// providers A and B, the text is the ScoreThreshold text, then the A part, " or ", and the B
    /// part, passed through Util.LineBreak with 20.
    /// </summary>
    public static void SetupInstructionsText(LevelInfo levelInfo, GameObject gameObject)
    {
        var levelPack = GameObject.Find("LevelPack").GetComponent<LevelPackProvider>().levelPack;
        var multiLanguage = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>();
        var instructions = multiLanguage.MultiLanguage.GetText("ScoreThreshold");
        var on = multiLanguage.MultiLanguage.GetText("ScoreThresholdOn");

        // Equality with string.Empty is checked before searching, so levels that need no code skip
        // the pack scan.
        if (levelInfo.requiredLockCode == string.Empty)
        {
            gameObject.GetComponent<TextMesh>().text = "?";
        }
        else
        {
            var tmp = new List<string>();

            // Every providing level is listed, not just the first, in pack order.
            foreach (var provider in levelPack.levels)
            {
                if (provider.providesLockCode == levelInfo.requiredLockCode)
                {
                    tmp.Add(
                        Util.FormatScore(provider.ScoreThreshold) + " " +
                        on + " " + '"' + provider.Name + '"');
                }
            }

            // Reached when the required code is set but no level in the pack provides it.
            if (tmp.Count == 0)
            {
                gameObject.GetComponent<TextMesh>().text = "?";
            }
            else
            {
                gameObject.GetComponent<TextMesh>().text = Util.LineBreak(instructions + " "  + string.Join(" or ", tmp.ToArray()), 20);
            }
        }
	}
}
