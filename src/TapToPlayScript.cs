/*
 * Toggles the FlashRendererScript's flicker flag each time an interval passes since the last
 * toggle. Intervals last flickerAlternateTime seconds. With randomFlicker, the interval after
 * flicker turns on is a random value between 0 and flickerAlternateTime, so on-phases are never
 * longer than off-phases.
 */
using UnityEngine;

public sealed class TapToPlayScript : MonoBehaviour {

    public float flickerAlternateTime = 1f;
    public bool randomFlicker;

    private FlashRendererScript flashRendererScript;
    private float time;
    private float nextFlicker;

    private void Start() {
        flashRendererScript = gameObject.GetComponent<FlashRendererScript>();
        nextFlicker = flickerAlternateTime;
    }

    private void Update() {
        time += Time.deltaTime;
        if (time > nextFlicker) {
            flashRendererScript.flicker = !flashRendererScript.flicker;
            // Resetting to zero drops any time beyond the interval, so each interval starts fresh.
            time = 0;
            if (flashRendererScript.flicker && randomFlicker) {
                nextFlicker = Random.Range(0f, flickerAlternateTime);
            } else {
                nextFlicker = flickerAlternateTime;
            }
        }
    }
}
