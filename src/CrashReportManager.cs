using UnityEngine;

public sealed class CrashReportManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// At startup, logs each stored crash report as an error with its index and time, then
		// removes them all so the next run does not log them again.
		var listOfCrashReports = CrashReport.reports;
		if(listOfCrashReports != null) {
			Debug.Log(listOfCrashReports.Length + " crash report(s) found. ");
			int i = 0;
			foreach(CrashReport crashReport in listOfCrashReports) {
				Debug.LogError("Crash #" + i + " at " + crashReport.time + ": " + crashReport.text);
				i++;
			}
			CrashReport.RemoveAll();
		}
	}
}
