/*
 * Reports eventId through the metrics manager each time the button is activated, unless the
 * OptOutMetrics preference is nonzero. The preference is read on every press, so opting out takes
 * effect at once.
 */
using UnityEngine;

public sealed class ReportKissmetricsEventActivated : MonoBehaviour {

	public string eventId;

	void Awake() {
		MeshButtonScript meshButtonScript = GetComponent<MeshButtonScript>();
		PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		KissmetricsManager kissmetricsManager = GameObject.Find("KissmetricsManager").GetComponent<KissmetricsManager>();
		meshButtonScript.Activated += () 
			=>{
			if(playerPrefsManager.GetInt("OptOutMetrics") == 0) {
				kissmetricsManager.Report(eventId);
			}
		};
	}
}
