/*
 * Moves an info text on the playfield: after startdelay it slides in over one second, stays for
 * stayTime, then slides back out over one second.
 */
using UnityEngine;

public class InfoTextScript : MonoBehaviour {
	public float startdelay;
	
	private IAnimation textAnim;
	public float stayTime = 4.0f;

	void Start () {
		transform.parent = GameObject.Find("Playfield").transform;
		transform.localPosition = new Vector3(-1.5f, 0.385f, 0);
		transform.localRotation = Quaternion.Euler(Vector3.zero);
		
		textAnim = DelayAnimation.Create(0, startdelay).Chain(LerpAnimation.Create(0, 1, 1f)).Chain(DelayAnimation.Create(1, stayTime)).Chain(LerpAnimation.Create(1, 0, 1f));
		textAnim.Play();
	}
	
	// Update is called once per frame
	void Update () {
		textAnim.Update(Time.deltaTime);
		if (textAnim.State == AnimationState.Playing) {
			// An animation value of 0 maps to x = -1.5 and 1 maps to x = -0.35. The position stops
			// updating once the chain is no longer playing.
			transform.localPosition = new Vector3(Mathf.Lerp(-1.5f, -.35f, textAnim.Current), 0.385f, 0);
		}
	}
}
