/*
 * Opens the active social service's leaderboard for levelInfo's googlePlayleaderboardId when the
 * button is activated. Presses are ignored while levelInfo is unset.
 */
using UnityEngine;

public sealed class ShowLeaderboardUIActivated : MonoBehaviour {

    public LevelInfo levelInfo;

    private ISocial social;

    private void Awake() {
        social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;

        var meshButton = gameObject.GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            if (levelInfo != null) {
                ShowLeaderboardUI();
            }
        };
    }

    private void ShowLeaderboardUI() {
        social.ShowLeaderboardUI(levelInfo.googlePlayleaderboardId);
    }
}
