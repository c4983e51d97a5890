/*
 * Sets the bar's portion to the final layer's perfect value divided by 100f; for example, 75 gives
 * 0.75.
 */
using UnityEngine;

public sealed class SetPortionPerfectScript : MonoBehaviour {
    private void Awake() {
        gameObject.GetComponent<BarScript>().portion = GameObject.Find("Statistics").GetComponent<StatisticsScript>().finalLayerPerfect / 100f;
    }
}
