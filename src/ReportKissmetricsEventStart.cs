/*
 * Reports eventId once when the scene starts, unless the OptOutMetrics preference is non-zero. The
 * manager is found by the name it gives itself.
 */
using UnityEngine;

public sealed class ReportKissmetricsEventStart : MonoBehaviour {
	public string eventId;

	void Start () {
		PlayerPrefsManager playerPrefsManager = GameObject.Find ("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		if (playerPrefsManager.GetInt("OptOutMetrics") == 0) {
			KissmetricsManager kissmetricsManager = GameObject.Find ("KissmetricsManager").GetComponent<KissmetricsManager> ();
			kissmetricsManager.Report(eventId);
		}
	}
}
