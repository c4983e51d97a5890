/*
 * Decides where the statistics screen continues to and records an unlock when the level earns one.
 * A press goes straight to LeaderboardStatisticsScene if the level's provided lock code is already
 * cached or the score is below its threshold. Otherwise the code is added and saved at once. The
 * track achievement is unlocked when every level's required code is then cached. The unlock is
 * reported unless metrics are opted out. LevelUnlockScene follows if some level requires the new
 * code.
 */
using UnityEngine;
using System.Linq;
using System;

public sealed class StatisticsContinueActivated : MonoBehaviour {

    public MeshButtonScript meshButton;

    private void Awake() {
        // Falls back to this object's own button when none is assigned.
        if (meshButton == null) {
            meshButton = GetComponent<MeshButtonScript>();
        }

        var statistics = GameObject.Find("Statistics").GetComponent<StatisticsScript>();
        var lockCodeCacheManager = GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>();
        var levelPack = GameObject.Find("LevelPack").GetComponent<LevelPackProvider>().levelPack;
        var social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;

        meshButton.Activated += () => {
            var transitionScript = GameObject.Find("Camera").GetComponent<TransitionScript>();

            var providedLockCode = statistics.levelInfo.providesLockCode;
            // Example: a score of 900 against a threshold of 1000 skips unlocking, even if the
            // code is new.
            if (lockCodeCacheManager.LockCodeCache.Contains(providedLockCode) || statistics.score < statistics.levelInfo.ScoreThreshold) {
                transitionScript.Transit("LeaderboardStatisticsScene", Transition.Up);
            } else {
                lockCodeCacheManager.LockCodeCache.Add(statistics.levelInfo.providesLockCode);
                lockCodeCacheManager.SaveNow();

                // unlock achievement
                var allFound = levelPack.levels.All(x => {
                    return lockCodeCacheManager.LockCodeCache.Contains(x.requiredLockCode);
                });
                if (allFound) {
                    IAchievementBinary track;
                    // The achievement id depends on whether the lowercased device model contains
                    // the checked substring; the result of the sync that follows is ignored.
                    if (SystemInfo.deviceModel.ToLower().Contains("amazon")) {
                        track = social.GetBinaryAchievement("sizedoesmatter_achievements_trackmaster");
                    } else {
                        track = social.GetBinaryAchievement("CgkIp9fv-JIaEAIQEA");
                    }
                    track.Unlock();
                    social.Sync((isSuccess) => {});
                }

                var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
                if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                    var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                    kissmetricsManager.Report("level-unlocked-" + statistics.levelInfo.providesLockCode);
                }

                // providedLockCode was read before the add and is the same code that was just
                // cached.
                var unlockedLevel = levelPack.levels.Any(x => x.requiredLockCode == providedLockCode);
                if (unlockedLevel) {
                    transitionScript.Transit("LevelUnlockScene", Transition.Up);
                } else {
                    transitionScript.Transit("LeaderboardStatisticsScene", Transition.Up);
                }
            }
        };
    }
}
