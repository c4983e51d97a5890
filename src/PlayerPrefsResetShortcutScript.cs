/*
 * Clears saved preferences when exactly three touches stay on the screen for holdTime seconds,
 * which is 30 by default. It then plays the reset sound if one is set and reloads the lock code
 * cache. Any other touch count resets the timer. After a reset the timer starts over, so holding
 * longer triggers again after another full hold.
 */
using UnityEngine;

public sealed class PlayerPrefsResetShortcutScript : MonoBehaviour {
    public AudioClip resetSound;
    public float holdTime = 30f;
    private float time;

    void Start() {
        time = 0f;
    }

    void Update() {
        //on android, screenshot = 3 finger swipe down
        if (Input.touchCount == 3) {

            time += Time.deltaTime;
            if(time >= holdTime) {
                if(resetSound != null)
                    AudioSource.PlayClipAtPoint(resetSound, Vector3.zero);

                PlayerPrefsManager playerPrefManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
                playerPrefManager.DeleteAll();
                GameObject.Find("LockCodeCache").GetComponent<LockCodeCacheManager>().Load();

                time = 0f;
            }
        }
        else {
            time = 0f;
        }
    }
}
