/*
 * When the camera starts a transition, this object is moved under the scene object named
 * TransitionOut. It then slides 200 units in the transition's direction and snaps to the end when
 * the animation finishes. The handler is a named method, so OnDestroy can remove it directly.
 */
using UnityEngine;

public class TransitionOut : MonoBehaviour {
	IAnimation transitAnim;
	
	Vector3 transitionFrom;
	Vector3 destination;
	
	// Use this for initialization
	void Start () {
		transitAnim = OvershootAnimation.Create(1f, 0f, Services.Camera.GetComponent<TransitionScript>().transitionOutTime, 0f, true);
		Services.Camera.GetComponent<TransitionScript>().OnTransitionStart += OnTransitionStart;
	}
	
	void OnTransitionStart(Transition direction) {
		transitAnim.Play();
		
		// Needs an active object named TransitionOut: Find returns null otherwise, and reading its
		// transform throws. Setting parent keeps the world position, so the start point taken next
		// is unchanged.
		transform.parent = GameObject.Find("TransitionOut").transform;
	
		transitionFrom = transform.position;		
			
		switch (direction){
			case Transition.Down:
				destination = Vector3.down * 200;
				break;
			case Transition.Left:
				destination = Vector3.left * 200;
				break;
			case Transition.Up:
				destination = Vector3.up * 200;
				break;
			case Transition.Right:
				destination = Vector3.right * 200;
				break;
			default:
				destination = Vector3.up * 200;
				break;
		}
	}
	
	void OnDestroy() {
		if (Services.Camera != null) {
			Services.Camera.GetComponent<TransitionScript>().OnTransitionStart -= OnTransitionStart;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transitAnim.Update( Time.deltaTime );
		
		if (transitAnim.State == AnimationState.Playing) {
			transform.position = Vector3.Lerp(transitionFrom, transitionFrom + destination, transitAnim.Current);
		} else if (transitAnim.State == AnimationState.Finished) {
			transform.position = transitionFrom + destination;
			transitAnim.Reset();
		}
	}
}
