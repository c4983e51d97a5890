/*
 * On activation, reloads the currently loaded scene to restart the level. First, when a game is
 * running and the player has not opted out, it reports a "retry-level" event carrying the level's
 * hash.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class RetryActivatedScript : MonoBehaviour
{
    private void Start()
    {
        MeshButtonScript meshButton = gameObject.GetComponent<MeshButtonScript>();
        meshButton.Activated += () => {
            PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
            // Any nonzero OptOutMetrics value skips the report, but the reload still happens.
            if (Services.Game != null && playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                KissmetricsManager kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                var dict = new Dictionary<string, string>();
                dict.Add("level", Services.GameScript.levelInfo.Hash);
                kissmetricsManager.Report("retry-level", dict);
            }

            Application.LoadLevel(Application.loadedLevelName);
        };
    }
}
