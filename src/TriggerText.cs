/*
 * Parents a text mesh to the playfield and moves it along local X through a chain of a lerp, a
 * delay and a second lerp, then destroys it once the chain finishes. Pausing freezes the motion.
 */
using UnityEngine;


public sealed class TriggerText : MonoBehaviour {

	// X position at which the text pauses
	public float pauseX = 0.1f;
	IAnimation fadeAnim;
	
	private void Start() {
		transform.parent = GameObject.Find("Playfield").transform;
		fadeAnim = LerpAnimation.Create(2f, pauseX, 0.5f).Chain(DelayAnimation.Create(pauseX, 1)).Chain(LerpAnimation.Create(pauseX, -2f, 0.5f));
		fadeAnim.Play();
		Vector3 pos = transform.localPosition;
        pos.y = 0.02f;
        transform.localPosition = pos;
	}

	private void Update() {
		if (Services.PauseControllerScript.IsPaused == true) {
			return;
		}
		
		fadeAnim.Update(Time.deltaTime);
		// X is only written while the chain is Playing, so in any other non-finished state the
		// text keeps its place.
		if (fadeAnim.State == AnimationState.Playing) {
			Vector3 local = transform.localPosition;
			local.x = fadeAnim.Current;
			transform.localPosition = local;
		} else if (fadeAnim.State == AnimationState.Finished) {
			Destroy(gameObject);
		}
	}
	
	public void Setup(string text) {
		gameObject.GetComponent<TextMesh>().text = text;
	}
}
