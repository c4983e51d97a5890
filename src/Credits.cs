/*
 * Scrolls the object up at speed units per second until y passes limit, then starts a rightward
 * transition to HomeScene in that frame.
 */
using UnityEngine;

public sealed class Credits : MonoBehaviour {
	public float speed = 2f;
	public float limit = 512f;

	void Update () {
		var position = transform.localPosition;
		if(position.y < limit) {
			position.y += speed * Time.deltaTime;
			transform.localPosition = position;
			if(position.y > limit) {
				TransitionScript transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
				transition.Transit("HomeScene", Transition.Right);
			}
		}
	}
}
