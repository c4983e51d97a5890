/*
 * Shows this icon only for a level that is unlocked and has never been played, and hides it
 * otherwise. The check runs at Start and again whenever the local user's authentication state
 * changes.
 */
using System;
using System.Linq;
using UnityEngine;

public sealed class NewLevelIcon : MonoBehaviour
{
    public LevelInfo levelInfo;

    private ISocial social;
    private LockCodeCache lockCodeCache;

    private void Awake()
    {
        social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
        lockCodeCache = GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().LockCodeCache;
    }

    private void Start()
    {
        social.LocalUser.AuthenticatedChanged += OnAuthenticatedChanged;
        UpdateActive();
    }

    private void OnDestroy()
    {
        social.LocalUser.AuthenticatedChanged -= OnAuthenticatedChanged;
    }

    private void OnAuthenticatedChanged(bool isAuthenticated)
    {
        UpdateActive();
    }

    private void UpdateActive()
    {
        var showNewIcon = false;

        // A null level, or one whose required lock code is not in the cache, stays hidden.
        if (levelInfo != null && lockCodeCache.Contains(levelInfo.requiredLockCode))
        {
			ILeaderboard lb;
			if (SystemInfo.deviceModel.ToLower().Contains("amazon")) {
				lb = social.GetLeaderboard(levelInfo.amazonLeaderboardId);
				} else {
				lb = social.GetLeaderboard(levelInfo.googlePlayleaderboardId);
			}
            var playerPrefs = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
            // A level counts as played once the PlayerPrefsManager has the key made of its Hash
            // followed by "Played".
            var key = levelInfo.Hash + "Played";

            if (!playerPrefs.HasKey(key))
            {
                showNewIcon = true;
            }
        }

        gameObject.SetActive(showNewIcon);
    }
}
