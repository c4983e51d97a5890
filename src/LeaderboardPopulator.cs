/*
 * Fills a fixed set of leaderboard rows with the top scores of one level, and updates the title
 * and the more-scores button to match. UpdateLeaderboard picks the level, fetches the board's
 * entries and writes a rank, score and name into each row; names are filled in later by
 * asynchronous user lookups. Start runs it once and then plays the level's menu song. Setting
 * LevelInfo to a different level runs it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public sealed class LeaderboardPopulator : MonoBehaviour
{
    public LevelInfo levelInfo;
    public bool useStatistics;
    public bool useLeaderboardSettings = true;
    public TextMesh titleText;
    public GameObject[] rows;
    public GameObject noScores;
    public ShowLeaderboardUIActivated moreButton;
    
    public LevelInfo LevelInfo
    {
        get { return levelInfo; }
        set
        {
            // Assigning the same level does not reload the board.
            if (levelInfo != value)
            {
                levelInfo = value;
                UpdateLeaderboard();
            }
        }
    }
    
    void Start()
    {
        // Runs first because it may replace levelInfo, whose song is played next.
        UpdateLeaderboard();
        
        //Update menu music to match the selected level.
        var music = GameObject.Find("Camera").GetComponent<MenuMusic>();
        music.Play(levelInfo.song);
    }   
    
    public void UpdateLeaderboard()
    {
        // Leaderboard settings win over statistics; with both flags off, the level set in the
        // inspector is kept.
        if (useLeaderboardSettings) {
            var leaderboardSettings = GameObject.Find("LeaderboardSettings").GetComponent<LeaderboardSettings>();
            levelInfo = leaderboardSettings.levelInfo;
        } else if(useStatistics) {
            StatisticsScript statistics = GameObject.Find("Statistics").GetComponent<StatisticsScript>();
            levelInfo = statistics.levelInfo;
        }
		
        ISocial social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;	
		titleText.text = '"' + levelInfo.Name + '"';
		ILeaderboard lb;

		// A streamed level has no board and shows no scores. Device models containing "amazon"
		// read the Amazon leaderboard id, all others the Google Play id.
		if (levelInfo.type == LevelInfo.InfoType.Streamed) {
			lb = null;
		} else if (SystemInfo.deviceModel.ToLower().Contains("amazon")) {
			lb = social.GetLeaderboard (levelInfo.amazonLeaderboardId);
		} else {
			lb = social.GetLeaderboard (levelInfo.googlePlayleaderboardId);
		}
		var entries = lb == null ? null : lb.GetEntries ();

        // A missing board, or one with no entries, hides every row and shows the no-scores object.
        if (entries == null || entries.Count == 0)
        {
            if (noScores != null) { noScores.SetActive(true); }
            foreach(var row in rows)
                row.SetActive(false);
        }
        else 
        {
            if (noScores != null) { noScores.SetActive(false); }
            for (int i = 0; i < rows.Length; i++)
            {                
                // Only the first rows.Length entries are shown. With 3 entries and 5 rows, rows 0
                // to 2 get ranks 1. to 3. and rows 3 and 4 are hidden.
                if (i < entries.Count)
                {
                    var entry = entries[i];                               
                    rows[i].SetActive(true);
					if (SystemInfo.deviceModel.ToLower().Contains("amazon"))
					{
						rows[i].FindInChildren("NameText").GetComponent<TextMesh>().text = Util.FormatName(entry.UserId, 15);
					}
					else
					{
						rows[i].FindInChildren("NameText").GetComponent<TextMesh>().text = "...";
					}
                    rows[i].FindInChildren("ScoreText").GetComponent<TextMesh>().text = Util.FormatScore(entry.Score);
                    rows[i].FindInChildren("RankText").GetComponent<TextMesh>().text = (i + 1) + ".";
                    // A per-iteration copy, so each lookup callback writes into its own row rather
                    // than the row the shared loop index points at when the callback runs.
                    var row = rows[i];
                    Action<IUser> userFoundCallback = (user) => {
                        if (user != null) {
                            row.FindInChildren("NameText").GetComponent<TextMesh>().text = Util.FormatName(user.Name, 15);
                        }
                    };
                    social.GetUser(entry.UserId, userFoundCallback);
                }
                else
                {
                    rows[i].SetActive(false);
                }
            }
        }
        if (moreButton != null) {
            moreButton.levelInfo = levelInfo;
        }
    }
}
