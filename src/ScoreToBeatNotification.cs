/*
 * Shows the score-to-beat notification for lifeTime seconds and then destroys it. If the current
 * level's leaderboard, chosen by device model, has no entries, it is destroyed right away in
 * Start.
 */
using System;
using System.Linq;

using UnityEngine;

public sealed class ScoreToBeatNotification : MonoBehaviour
{
    public float lifeTime = 5.0f;
    private float life;

    void Start()
    {
        life = lifeTime;

        ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
		LevelInfo levelInfo = GameObject.Find("Game").GetComponent<GameScript>().levelInfo;

		ILeaderboard leaderboard = SystemInfo.deviceModel.ToLower().Contains("amazon") ?
			social.GetLeaderboard(levelInfo.amazonLeaderboardId) :
			social.GetLeaderboard(levelInfo.googlePlayleaderboardId);

		var entries = leaderboard.GetEntries();

		if (entries.Any() == false)
		{
			Destroy(gameObject);
		}
	}

    void Update()
    {
        // The life > 0 guard stops the countdown once it hits zero, so Destroy is requested only
        // once.
        if (life > 0)
        {
            life -= Time.deltaTime;
            if (life <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
