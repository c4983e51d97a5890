/*
 * Destroys the object after LifeTime seconds of unpaused time; frames where the pause controller
 * reports paused don't count.
 */
using UnityEngine;

public sealed class DestroyTimer : MonoBehaviour {

	public float LifeTime = 3f;

	void Start () {
		time = 0f;
		this.pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
	}

	void Update () {
		if(pauseController.IsPaused) {
			return;
		}

		time += Time.deltaTime;
		if(time >= LifeTime) {
			Destroy(gameObject);
		}
	}
	

	private PauseControllerScript pauseController;
	private float time;
}
