/*
 * Slides this object 500 units up, or 500 down for a Down transition, when the camera raises its
 * away transition. It then destroys the object once the slide finishes. The animation is built in
 * Start from the away time and driven from Update.
 */
using UnityEngine;

public class TransitionAway : MonoBehaviour {
	IAnimation transitAnim;
	
	Transition direction;
	Vector3 transitionFrom;
	Vector3 destination;
	
	// Use this for initialization
	void Start () {
		// Inverted, so Current runs from 0 to 1 over the transition's away time.
		transitAnim = OvershootAnimation.Create(1f, 0f, Services.Camera.GetComponent<TransitionScript>().transitionAwayTime, 0f, true);
		Services.Camera.GetComponent<TransitionScript>().OnTransitionAway += OnTransitionAway;
	}
	
	void OnTransitionAway(Transition direction) {
		transitAnim.Play();
	
		// The start point is taken when the event fires, so the slide begins from wherever the
		// object is at that moment.
		transitionFrom = transform.position;		
			
		switch (direction){
            case Transition.Down:
                destination = transitionFrom + Vector3.up * -500;
                break;
            default:
                destination = transitionFrom + Vector3.up * 500;
                break;
        }
	}
	
	void OnDestroy() {
		// Checked because the camera object may already be gone when this object is destroyed.
		if (Services.Camera != null) {
			Services.Camera.GetComponent<TransitionScript>().OnTransitionAway -= OnTransitionAway;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transitAnim.Update( Time.deltaTime );
		
		if (transitAnim.State == AnimationState.Playing) {
			transform.position = Vector3.Lerp(transitionFrom, destination, transitAnim.Current);
		} else if (transitAnim.State == AnimationState.Finished) {
			Destroy(gameObject);
			
			transform.position = destination;
			
			transitAnim.Reset();
		}
	}
}
