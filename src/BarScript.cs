/*
 * Grows the object's x scale from zero toward the x scale it had in Awake, over fillTime seconds,
 * after waiting startDelay; filling stops at fillTime times portion, with portion capped at 1.
 * Each frame the emitter moves to the bar's right end and emits 20, 5 or 1 particles when the bar
 * is past 90%, 50% or 20% full.
 */
using UnityEngine;

public sealed class BarScript : MonoBehaviour {
	void Update () {
		if(delaying) {
			time += Time.deltaTime;
			if(time >= startDelay) {
				time = 0;
				delaying = false;
			}
			else {
				return;
			}
		}
	
		if(isFilling) {
			if(portion > 1) {
				portion = 1;
			}
			
			time += Time.deltaTime;
			// With fillTime 6 and portion 0.5, filling stops at 3 s, at half of finalXScale.
			float maxTime = fillTime * portion;
			if(time > maxTime) {
				time = maxTime;
			}
			
			transform.localScale = new Vector3(Mathf.Lerp(0, finalXScale, time / fillTime), transform.localScale.y, transform.localScale.z);
			emitter.transform.localPosition = transform.localPosition + new Vector3(transform.localScale.x, 0, 0);

			if(transform.localScale.x / finalXScale > 0.9) {
				emitter.particleSystem.Emit(20);
			}
			else if(transform.localScale.x / finalXScale > 0.5) {
				emitter.particleSystem.Emit(5);
			}
			else if(transform.localScale.x / finalXScale > 0.2) {
				emitter.particleSystem.Emit(1);
			}
	
			// Exact equality holds because time was clamped to maxTime above.
			if(time == maxTime) {
				isFilling = false;
			}
		}
	}
	
	public void Fill(){
		isFilling = true;
	}
	
	private void Awake(){
		finalXScale = transform.localScale.x;
	}
	
	private void Start(){
		transform.localScale = new Vector3(0, transform.localScale.y, transform.localScale.z);
		time = 0;
		Fill ();
		delaying = true;
	}

	public GameObject emitter;
	
	private float finalXScale;
	public float startDelay = 1f;
	private bool delaying;
	private float time;
	public float portion = 1;
	private bool isFilling;
	public float fillTime = 6;
}
