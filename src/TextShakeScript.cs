/*
 * Jitters the object around its starting local position every frame, by a random offset of up to
 * amount on each axis. When respectPause is set, it holds still while the pause controller reports
 * paused.
 */
using UnityEngine;
using System;

public sealed class TextShakeScript : MonoBehaviour {
	public Vector3 amount = Vector3.one * 0.2f;
    public bool respectPause = false;

    private PauseControllerScript pauseControllerScript;

	private Vector3 basePosition;

    void Start()
    {
        if (respectPause)
        {
            pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        }

		basePosition = transform.localPosition;
	}

	void Update () {
        // The short-circuit keeps the controller from being read when respectPause is off, since
        // it was never looked up then.
        if (respectPause && pauseControllerScript.IsPaused) { return; }

		transform.localPosition = basePosition + Vector3.Scale(UnityEngine.Random.insideUnitSphere, amount);
	}
}
