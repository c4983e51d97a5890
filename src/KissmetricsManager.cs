/*
 * Persistent reporter that sends analytics events as HTTP GET requests to the tracking service.
 * Each request carries the API key, the device's unique identifier, the event name and, in one
 * overload, escaped key/value properties. A coroutine waits for each request, but the response is
 * never read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public sealed class KissmetricsManager : MonoBehaviour {
	public string apiKey;

	void Awake () {
		DontDestroyOnLoad (gameObject);
		// The fixed name lets other scripts find this object with
		// GameObject.Find("KissmetricsManager").
		name = "KissmetricsManager";
	}
	
	public void Report (string eventId, IDictionary<string, string> properties) {
		Debug.Log ("Reporting " + eventId + "[" + string.Join(", ", properties.Select(x => x.Key + "=" + x.Value).ToArray()) + "]... ");
		string query =
			"https://trk.kissmetrics.com/e?" +
			"_k=" + WWW.EscapeURL(apiKey) +
			"&_p=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) +
			"&_n=" + WWW.EscapeURL(eventId);
		foreach (KeyValuePair<string, string> pair in properties) {
			query += "&" + WWW.EscapeURL(pair.Key) + "=" + WWW.EscapeURL(pair.Value);
		}
		WWW www = new WWW(query);
		StartCoroutine(WaitForRequest(www));
	}

	public void Report (string eventId) {
		Debug.Log ("Reporting " + eventId + "... ");
		string query =
			"https://trk.kissmetrics.com/e?" +
			"_k=" + WWW.EscapeURL(apiKey) +
			"&_p=" + WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier) +
			"&_n=" + WWW.EscapeURL(eventId);
		WWW www = new WWW(query);
		StartCoroutine(WaitForRequest(www));
	}
	
	private IEnumerator WaitForRequest(WWW www) {
		yield return www;
	}
}
