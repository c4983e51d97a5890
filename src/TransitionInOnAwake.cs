using UnityEngine;

/**
* Concept: Slide IN on Awake, the rest is handled by that object itself
*
* Ref Usage:
*   Is a neat way of bringing a new menu into view
*/ 

public class TransitionInOnAwake : MonoBehaviour {
	/// <summary>
	/// Same slide-in as TransitionIn, but only plays when the camera's transition is Ready and
	/// lasts transitionTime.
	/// </summary>
	public float transitionTime = 1f;
	
	IAnimation transitAnim;
	
	Transition direction;
	Vector3 transitionFrom;
	Vector3 destination;

	// Use this for initialization
	void Start () {
        transitAnim = OvershootAnimation.Create(0f, 1, transitionTime, 0f, false);
		if (Services.Camera.GetComponent<TransitionScript>().State == TransitionState.Ready) {
			transitAnim.Play();
			
			direction = Services.Camera.GetComponent<TransitionScript>().Direction;
			destination = transform.position; 
			
			// The offsets are absolute, e.g. Left starts at (200, 0, 0) whatever the placed
			// position.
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
			transform.position = destination;
			transitAnim.Reset();
		}
	}
}
