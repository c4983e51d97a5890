/*
 * Shakes this object according to the multiplier. Below minMultiplier there is no shake, and from
 * there up to maxMultiplier the shake rises linearly to maxShake, where it stays.
 */
using UnityEngine;

public sealed class MultiplierShakeScript : MonoBehaviour {
    public int minMultiplier = 150;
    public int maxMultiplier = 200;
    public Vector3 maxShake = new Vector3(0, 2f, 0);

    private void Awake() {
        var shakeScript = gameObject.GetComponent<ShakeScript>();

        var multiplierTracker = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();

        multiplierTracker.MultiplierChanged += delegate(int multiplierSnapshot) {
            if(multiplierSnapshot < minMultiplier) {
                shakeScript.Shake(Vector3.zero);
            } else {
                // With the defaults, multiplier 175 gives (175-150)/50 = 0.5, so the shake is half
                // of maxShake.
                shakeScript.Shake(maxShake * Mathf.Clamp(((float) (multiplierSnapshot - minMultiplier)) / (maxMultiplier - minMultiplier), 0, 1));
            }
        };
    }
}
