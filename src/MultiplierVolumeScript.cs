/*
 * Scales this object's audio volume with the multiplier, from minVolume at minMultiplier up to
 * maxVolume at maxMultiplier and beyond. Start sets the initial volume from startMax, and without
 * a MultiplierTracker the volume keeps that value.
 */
using UnityEngine;

public sealed class MultiplierVolumeScript : MonoBehaviour {
    public bool startMax;
    public int minMultiplier = 1;
    public int maxMultiplier = 5;
    public float minVolume = 0.5f;
    public float maxVolume = 1f;

    private void Awake() {
        var multiplierTracker = GameObject.Find("MultiplierTracker");
        if(multiplierTracker == null) {
            return;
        }

        multiplierTracker.GetComponent<MultiplierTrackerScript>().MultiplierChanged += delegate(int multiplierSnapshot) {
            if(multiplierSnapshot < minMultiplier) {
                audio.volume = minVolume;
            } else {
                // With the defaults, multiplier 3 gives (3-1)/4 = 0.5, which yields a volume of
                // 0.75.
                var linearScale = Mathf.Clamp(((float) (multiplierSnapshot - minMultiplier)) / (maxMultiplier - minMultiplier), 0, 1);
                audio.volume = Mathf.Lerp(minVolume, maxVolume, linearScale);
            }
        };
    }

    private void Start() {
        if(startMax) {
            audio.volume = maxVolume;
        } else {
            audio.volume = minVolume;
        }
    }
}
