/*
 * When this object's button is activated, copies levelInfo into the scene's LeaderboardSettings.
 * If no object of that name exists at Awake, the button gets no handler at all.
 */
using UnityEngine;

public sealed class SetLeaderboardSettingsActivated : MonoBehaviour
{
    public LevelInfo levelInfo;

	// Use this for initialization
	private void Awake()
    {
        if (!GameObject.Find("LeaderboardSettings"))
        {
            return;
        }

        LeaderboardSettings leaderboardSettings = GameObject.Find("LeaderboardSettings").GetComponent<LeaderboardSettings>();
        
        MeshButtonScript button = GetComponent<MeshButtonScript>();
        button.Activated += () => { leaderboardSettings.levelInfo = levelInfo; };
	}
}
