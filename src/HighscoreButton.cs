/*
 * Shows on a button either the name of the current king of a level's leaderboard or the button's
 * own text when that board has no king. The board id is picked from the device model at Start, and
 * again whenever the scroll bar focuses a level portal. A king change on that same board redraws
 * the button. Scene managers are looked up in Awake so that Start can subscribe to them, and
 * OnDestroy removes both handlers.
 */
using UnityEngine;
using System;

public sealed class HighscoreButton : MonoBehaviour
{
    public LevelInfo levelInfo;
    public ScrollBarScript scrollBar;
    public TextMesh buttonText;
	public TextMesh kingText;
	public GameObject kingIcon;

    private KingManager kingManager;
    private ISocial social;
    private MultiLanguage multiLanguage;

    private string leaderboardId;

    private void Awake()
    {
        kingManager = GameObject.Find("KingManager").GetComponent<KingManager>();
        social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
        multiLanguage = GameObject.Find("MultiLanguageProvider").GetComponent<MultiLanguageProvider>().MultiLanguage;
    }

    private void Start()
    {
        // Device models containing "amazon" use the Amazon board id; all others use the Google
        // Play id.
        leaderboardId = SystemInfo.deviceModel.ToLower().Contains("amazon") ?
            levelInfo.amazonLeaderboardId : levelInfo.googlePlayleaderboardId;

        UpdateButton();

        scrollBar.OnFocused += HandleFocusChanged;
        kingManager.KingChanged += HandleKingChanged;
    }

    private void OnDestroy()
    {
        scrollBar.OnFocused -= HandleFocusChanged;
        kingManager.KingChanged -= HandleKingChanged;
    }

    private void HandleFocusChanged(GameObject element)
    {
        var levelPortal = element.GetComponent<LevelPortal>();
        if (levelPortal != null)
        {
            levelInfo = levelPortal.levelInfo;
            leaderboardId = SystemInfo.deviceModel.ToLower().Contains("amazon") ?
                levelInfo.amazonLeaderboardId : levelInfo.googlePlayleaderboardId;
            UpdateButton();
        }
    }

    private void HandleKingChanged(string leaderboardId, string kingId, string previousKingId)
    {
        // King changes on other boards are ignored.
        if (this.leaderboardId == leaderboardId)
        {
            UpdateButton();
        }
    }

    private void UpdateButton()
    {
        var kingId = kingManager.GetKingId(leaderboardId);
		if (kingId != null)
		{
			kingIcon.SetActive(true);
			kingText.gameObject.SetActive(true);
			buttonText.gameObject.SetActive(false);
			// Placeholder shown until the user lookup returns; a null user leaves it in place.
			kingText.text = "...";
			Action<IUser> userFoundCallback = (user) => {
				if (user != null) {
					kingText.text = Util.FormatName(user.Name);
				}
			};	
			social.GetUser(kingId, userFoundCallback);
		}else {
			kingIcon.SetActive(false);
			kingText.gameObject.SetActive(false);
			buttonText.gameObject.SetActive(true);
		}		
    }

}
