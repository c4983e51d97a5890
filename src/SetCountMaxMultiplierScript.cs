/*
 * Copies the maximum multiplier from Statistics into this object's TextCountScript total during
 * Awake.
 */
using UnityEngine;

public sealed class SetCountMaxMultiplierScript : MonoBehaviour {
    private void Awake() {
        gameObject.GetComponent<TextCountScript>().total = GameObject.Find("Statistics").GetComponent<StatisticsScript>().maxMultiplier;
    }
}
