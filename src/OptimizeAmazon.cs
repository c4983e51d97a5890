/*
 * On devices whose model name contains "amazon" in any letter case, sets a full-screen resolution
 * at 60% of the current width and height; for example, 1920x1200 becomes 1152x720.
 */
using UnityEngine;

public class OptimizeAmazon : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		if(SystemInfo.deviceModel.ToLower().Contains("amazon"))
		{
			MonoBehaviour.print("Scaling resolution");
			Screen.SetResolution((int)(Screen.currentResolution.width * 0.6f), (int)(Screen.currentResolution.height * 0.6f), true);
		}
	}

	void Start () {
	}
	
	void Update () {
	
	}
}
