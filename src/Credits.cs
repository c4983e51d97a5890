using UnityEngine;

public sealed class Credits : MonoBehaviour {
	public float speed = 2f;
	public float limit = 512f;

	/// <summary>
	/// Scrolls the credits up until y passes limit, then transitions to HomeScene.
	/// </summary>
	void Update () {
		var z = transform.localPosition;
		if(z.y < limit) {
			z.y += speed * Time.deltaTime;
			transform.localPosition = z;
			// After the transition starts, y is past limit, so the outer check stops further
			// movement and transitions.
			if(z.y > limit) {
				TransitionScript transition = GameObject.Find("Camera").GetComponent<TransitionScript>();
				transition.Transit("HomeScene", Transition.Right);
			}
		}
	}
}
