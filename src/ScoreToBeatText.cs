/*
 * Puts the formatted score of the first entry on the current level's leaderboard into this
 * object's TextMesh. The leaderboard id is chosen by whether the device model contains "amazon",
 * and the text is left unchanged when there are no entries.
 */
using System;
using System.Linq;

using UnityEngine;

public sealed class ScoreToBeatText : MonoBehaviour
{
    void Start()
    {
		ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
		LevelInfo levelInfo = GameObject.Find("Game").GetComponent<GameScript>().levelInfo;
        TextMesh textMesh = GetComponent<TextMesh>();

		ILeaderboard leaderboard = SystemInfo.deviceModel.ToLower().Contains("amazon") ? 
			social.GetLeaderboard(levelInfo.amazonLeaderboardId) :
			social.GetLeaderboard(levelInfo.googlePlayleaderboardId);

		var entries = leaderboard.GetEntries();
		
		if(entries.Any()) 
		{
			// The first entry in the order GetEntries returns is taken as the score to beat.
			LeaderboardEntry highScore = entries.First();
			textMesh.text = Util.FormatScore(highScore.Score);
		}
    }
}
