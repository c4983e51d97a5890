/*
 * Serializable description of a level: its layer files, identity, music, and the achievement and
 * leaderboard IDs looked up per platform. type tells GameScript whether the object is a
 * StreamedLevelInfo.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo {
	public enum InfoType {
		Info,
		Streamed
	}
	
	public LevelInfo(InfoType type) {
		this.type = type;
	}
	
	/// <summary>
	/// This constructor leaves type at its default, Info.
	/// </summary>
	public LevelInfo(TextAsset[] layers, string hash, string name, string artist, string twitter, int difficulty, string requiredLockCode, string providesLockCode, int scoreThreshold) {
		Layers = layers;
		Hash = hash;
		Name = name;
		Artist = artist;
		Twitter = twitter;
		Difficulty = difficulty;
		this.requiredLockCode = requiredLockCode;
		this.providesLockCode = providesLockCode;
		ScoreThresholdSigned = scoreThreshold;
	}
	
	public TextAsset[] Layers;
	public string Hash;
	public string Name;
	public string Artist;
	public string Twitter;
	public int Difficulty;
	public string requiredLockCode;
	public string providesLockCode;
	public int ScoreThresholdSigned;
	/// <summary>
	/// Widens the serialized int threshold to long.
	/// </summary>
	public long ScoreThreshold {
		get {
			return ScoreThresholdSigned;
		}
	}
	public AudioClip audioPreview;
	public AudioClip song;
	public float introTime = 3.0f;
	public float outroTime;
	
	/// <summary>
	/// When one of these IDs is empty, GameScript skips that per-layer achievement.
	/// </summary>
	public string googlePlayAchievementId = string.Empty;
	public string googlePlayAchievement2Id = string.Empty;
	public string googlePlayAchievement3Id = string.Empty;
	public string gameCenterAchievement1Id = string.Empty;
	public string gameCenterAchievement2Id = string.Empty;
	public string gameCenterAchievement3Id = string.Empty;
	
	public string googlePlayleaderboardId;
	public string gameCenterLeaderboardId;
	public string amazonLeaderboardId;
	
	/// <summary>
	/// Derived from the matching gameCenterAchievement ID by replacing every '.' with '_'. For
	/// example, "a.b.c" becomes "a_b_c".
	/// </summary>
	public string amazonAchievement1Id { get { return gameCenterAchievement1Id.Replace('.', '_'); } }
	public string amazonAchievement2Id { get { return gameCenterAchievement2Id.Replace('.', '_'); } }
	public string amazonAchievement3Id { get { return gameCenterAchievement3Id.Replace('.', '_'); } }
	
	public InfoType type;
}
