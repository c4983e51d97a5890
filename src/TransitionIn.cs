/*
 * Slides this object into place when its scene starts during the camera's In state. Start plays a
 * 0-to-1 animation over transitionOutTime and picks a start point from the stored direction.
 * Update lerps the object along that path and snaps it to the end when the animation finishes. If
 * the state isn't In at Start, no animation is played.
 */
using UnityEngine;

public class TransitionIn : MonoBehaviour {
	IAnimation transitAnim;
	
	Transition direction;
	Vector3 transitionFrom;
	Vector3 destination;

	// Use this for initialization
	void Start () {
        transitAnim = OvershootAnimation.Create(0f, 1, Services.Camera.GetComponent<TransitionScript>().transitionOutTime, 0f, false);
		if (Services.Camera.GetComponent<TransitionScript>().State == TransitionState.In) {
			transitAnim.Play();
			
			direction = Services.Camera.GetComponent<TransitionScript>().Direction;
			destination = transform.position; 
			
			// For the four named directions, the start point is an absolute position 200 units on
			// the side opposite the travel, not an offset from the destination. For Left, the
			// object comes from (200, 0, 0) to wherever it was placed.
			switch (direction){
                case Transition.Down:
                    transitionFrom = Vector3.up * 200f;
                    break;
                case Transition.Left:
                    transitionFrom = Vector3.right * 200f;
                    break;
                case Transition.Up:
                    transitionFrom = Vector3.down * 200f;
                    break;
                case Transition.Right:
                    transitionFrom = Vector3.left * 200f;
                    break;
                default:
                    destination = Vector3.down * 200f;
                    break;
            }
		}
	}
	
	// Update is called once per frame
	void Update () {
		transitAnim.Update( Time.deltaTime );
		
		if (transitAnim.State == AnimationState.Playing) {
            transform.position = Vector3.Lerp(transitionFrom, destination, transitAnim.Current);
		} else if (transitAnim.State == AnimationState.Finished) {
			// Snaps to the exact destination so the last interpolated frame can't leave it short,
			// then resets the animation for reuse.
			transform.position = destination;
			transitAnim.Reset();
		}
	}
}
