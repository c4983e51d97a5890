/*
 * Shows the king of this level's leaderboard on the text mesh. A dash appears first; when a king
 * id exists, the social user lookup replaces it with the name, formatted by Util.FormatName with
 * 15. A null profile leaves the dash.
 */
using UnityEngine;

public sealed class KingText : MonoBehaviour {
	public LevelInfo levelInfo;
	
	void Start () {
		TextMesh textMesh = gameObject.GetComponent<TextMesh>();
		KingManager kingManager = GameObject.Find("KingManager").GetComponent<KingManager>();
		ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
		string leaderboardId = SystemInfo.deviceModel.ToLower().Contains("amazon") ? levelInfo.amazonLeaderboardId : levelInfo.googlePlayleaderboardId;
		string kingId = kingManager.GetKingId(leaderboardId);
		
		if(kingId == null) {
			textMesh.text = "-";
		}
		else {
			textMesh.text = "-";
			System.Action<IUser> callback = (IUser userProfile) => {
				if(userProfile != null) {
					textMesh.text = Util.FormatName(userProfile.Name, 15);
				}
			};
			social.GetUser(kingId, callback);
		}
	}
}
