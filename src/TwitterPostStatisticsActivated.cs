/*
 * Posts the finished level's score to Twitter when the button is activated, signing in first if
 * the sharer can't post yet. isWorking ignores further presses until a post result or a failed
 * sign-in clears it. A successful post reports metrics (unless opted out), closes the warp and
 * plays the success sound. A failed post only clears isWorking, while a failed sign-in also shakes
 * the button.
 */
using UnityEngine;
using System.Collections.Generic;

public sealed class TwitterPostStatisticsActivated : MonoBehaviour {

    public MeshButtonScript meshButton;
    public WarpScript warp;
    public ShakeScript shake;
    public AudioClip successSound;

    private bool isWorking;

    private void Start() {
        isWorking = false;

        // These components are looked up once, but their values are read on each press, so the
        // status reflects the current score.
        var sharerManager = GameObject.Find("SharerManager").GetComponent<SharerManager>();
        var statistics = GameObject.Find("Statistics").GetComponent<StatisticsScript>();

        meshButton.Activated += () => {
            if (!isWorking) {
                isWorking = true;

                var sharer = sharerManager.TwitterSharer;
                var scoreString = Util.FormatScore(statistics.score);
                var name = statistics.levelInfo.Name;
                var artist = statistics.levelInfo.Artist;
                var hash = statistics.levelInfo.Hash;
                var twitter = statistics.levelInfo.Twitter;
                // The same status text is posted and, on success, sent as the "status" metrics
                // property.
                var status = "Just got " + scoreString + " points on " + name + " by " + artist + " (@" + twitter + "). #sizedoesmattergame #" + hash;

                System.Action<bool> postCallback = (isSuccess) => {
                    isWorking = false;
                    if (isSuccess) {
                        var playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
                        if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
                            var kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
                            var properties = new Dictionary<string, string>();
                            properties.Add("status", status);
                            kissmetricsManager.Report("posted-twitter", properties);
                        }

                        warp.Close();

                        if (successSound != null) {
                            audio.PlayOneShot(successSound, 1f);
                        }
                    }
                };

                if (sharer.IsReadyToPost) {
                    sharer.Post(status, postCallback);
                } else {
                    // After a successful sign-in the warp closes and the same status is posted
                    // through postCallback, which then clears isWorking.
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
