/*
 * Moves this object 200 units in the transition's direction whenever the camera starts a
 * transition. It uses an inverted animation over transitionOutTime, driven from Update.
 */
using UnityEngine;

public class TransitionMoveOut : MonoBehaviour {
	IAnimation transitAnim;
	
	Vector3 transitionFrom;
	Vector3 destination;
	/// <summary>
	/// Holding the anonymous handler lets OnDestroy remove that same instance.
	/// </summary>
	TransitionScript.TransitionHandler onTransitionStart;
	
	// Use this for initialization
	void Start () {
		transitAnim = OvershootAnimation.Create(1f, 0f, Services.Camera.GetComponent<TransitionScript>().transitionOutTime, 0f, true);
		Services.Camera.GetComponent<TransitionScript>().OnTransitionStart += onTransitionStart = delegate (Transition direction) {
			transitAnim.Play();
	
			transitionFrom = transform.position;		
			
			// destination is an offset added to the start point, not a position. An object at (10,
			// 0, 0) moving Left ends at (-190, 0, 0); an unnamed direction moves it up.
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
		};
	}
	
	void OnDestroy() {
		if (Services.Camera != null) {
			Services.Camera.GetComponent<TransitionScript>().OnTransitionStart -= onTransitionStart;
		}
	}
	
	// Update is called once per frame
	void Update () {
		transitAnim.Update( Time.deltaTime );
		
		if (transitAnim.State == AnimationState.Playing) {
			transform.position = Vector3.Lerp(transitionFrom, transitionFrom + destination, transitAnim.Current);
		} else if (transitAnim.State == AnimationState.Finished) {
			// Snaps to the exact end point so the last interpolated frame can't leave the object
			// short.
			transform.position = transitionFrom + destination;
			transitAnim.Reset();
		}
	}
}
