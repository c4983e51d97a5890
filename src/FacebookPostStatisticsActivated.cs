/*
 * Posts the finished level's score to Facebook when the button is activated, signing in first if
 * the sharer can't post yet. The isWorking flag ignores further presses until a post result or a
 * failed sign-in clears it. A successful post reports metrics (unless opted out), closes the warp
 * and plays the success sound; failures shake the button instead.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class FacebookPostStatisticsActivated : MonoBehaviour {

    public MeshButtonScript meshButton;
    public WarpScript warp;
    public ShakeScript shake;
    public AudioClip successSound;

    /// <summary>
    /// Set by a press and cleared only by that press's post outcome or sign-in failure, so
    /// overlapping requests are never started.
    /// </summary>
    private bool isWorking;

    private void Start() {
        isWorking = false;
        meshButton.Activated += () => {
            if (!isWorking) {
                isWorking = true;
                var sharerManager = GameObject.Find("SharerManager").GetComponent<SharerManager>();
                var sharer = sharerManager.FacebookSharer;
                var statistics = GameObject.Find("Statistics").GetComponent<StatisticsScript>();
                var scoreString = Util.FormatScore(statistics.score);
                var name = statistics.levelInfo.Name;
                var artist = statistics.levelInfo.Artist;
                var hash = statistics.levelInfo.Hash;
                var twitter = statistics.levelInfo.Twitter;
                // The same status text is posted and, on success, sent as the "status" metrics
                // property.
                var status = "Just got " + scoreString + " points on " + name + " by " + artist + " (Tweet @" + twitter + "). #sizedoesmattergame #" + hash;

                System.Action<bool> postCallback = (isSuccess) => {
                    isWorking = false;
                    if (isSuccess) {
                        var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
                        if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                            var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                            var properties = new Dictionary<string, string>();
                            properties.Add("status", status);
                            kissmetricsManager.Report("posted-facebook", properties);
                        }

                        warp.Close();
                        if (successSound != null) {
                            audio.PlayOneShot(successSound, 1f);
                        }
                    } else {
                        // A failed post shakes on both x and y; a failed sign-in below shakes only
                        // on x.
                        shake.Shake(new Vector3(2f, 2f, 0f), 1f);
                    }
                };

                if (sharer.IsReadyToPost) {
                    sharer.Post(status, postCallback);
                } else {
                    // After a successful sign-in the warp closes and the same status is posted
                    // through postCallback, which then clears isWorking and handles the result.
                    System.Action<bool> authenticateCallback = (isSuccess) => {
                        if (isSuccess) {
                            warp.Close();
                            sharer.Post(status, postCallback);
                        } else {
                            isWorking = false;
                            shake.Shake(new Vector3(2f, 0f, 0f), 1f);
                        }
                    };
                    sharer.Authenticate(authenticateCallback);
                }
            }
        };
    }
}
