/*
 * Copies the score from Statistics into this object's ScoreTextCountScript total during Awake.
 */
using UnityEngine;

public sealed class SetCountScoreScript : MonoBehaviour {
    private void Awake() {
        gameObject.GetComponent<ScoreTextCountScript>().total = GameObject.Find("Statistics").GetComponent<StatisticsScript>().score;
    }
}
