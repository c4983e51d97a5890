using UnityEngine;

/**
* Concept: Kick off transitions when we enter a new scene .. puts something in, tells the transition manager
* 	we should be drawn out of that state again
*/ 

public sealed class TransitionToSceneOnAwake : MonoBehaviour {
    /// <summary>
    /// Waits delay seconds after entering the scene, then transitions once to the stored menu or
    /// HomeScene.
    /// </summary>
    public float delay = 1f;
    public Transition direction;

    private float time;
    private bool transitioned;
	// Use this for initialization
	void Start () {
        time = 0;
        transitioned = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (!transitioned) {
            time += Time.deltaTime;
            if (time > delay) {
				PlayerPrefsManager ppm = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
				// Falls back to HomeScene when MenuToLoad was never stored.
				string menuToLoad = (ppm.HasKey("MenuToLoad")) ? ppm.GetString("MenuToLoad") : "HomeScene";
				
                Services.Camera.GetComponent<TransitionScript>().Transit(menuToLoad, direction);
                transitioned = true;
            }
        }
	}
}
