using UnityEngine;

/// <summary>
/// Empty component kept as a placeholder.
/// </summary>
public class GameOverRetryButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
