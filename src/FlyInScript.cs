/*
 * Moves the object from startPosition to the local position it had at Start over transitionTime
 * seconds of unpaused time. It then removes this component and leaves the object at that position.
 */
using UnityEngine;

public sealed class FlyInScript : MonoBehaviour {
	public float transitionTime = 1f;
	public Vector3 startPosition = Vector3.zero;
	
	void Awake () {
		pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
	}
	
	void Start () {
		time = 0f;
		targetPosition = transform.localPosition;
	}
	
	void Update () {
		if(pauseControllerScript.IsPaused) {
			return;
		}
	
		time += Time.deltaTime;
		// Clamping makes the last frame land exactly on targetPosition and triggers the removal
		// below.
		if(time > transitionTime) {
			time = transitionTime;
		}
		transform.localPosition = Vector3.Lerp(startPosition, targetPosition, time / transitionTime);
		if(time >= transitionTime) {
			Destroy(this);
		}
	}
	
	private float time;
	private Vector3 targetPosition;
	private PauseControllerScript pauseControllerScript = null;
}
