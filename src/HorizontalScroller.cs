/*
 * Lets the mouse drag the object along local x between minX and maxX, then lets it coast. While it
 * is held, the object follows the pointer and velocity tracks the drag speed. After release,
 * velocity decays, is capped at maxSpeed, and reverses scaled by bounceFactor at either limit. The
 * arrow keys also add to velocity.
 */
using UnityEngine;

public sealed class HorizontalScroller : MonoBehaviour {
	public float maxSpeed = 128f;
	public float bounceFactor = 0.01f;
	public float dragFactor = 0.2f;
	public float maxX = 100f;
	public float minX = 0f;
	private Camera activeCamera = null;
	private bool isHeld = false;
	private float velocity = 0f;
	private Vector3 startingScreenPoint = Vector3.zero;
	private Vector3 startingOffset = Vector3.zero;

	void Start () {
		activeCamera = GameObject.Find("Camera").camera;
		isHeld = false;
		velocity = 0f;
	}

	void Update () {
		Vector3 newPosition = transform.localPosition;

		if(isHeld == false && Input.GetMouseButtonDown(0)) {
			isHeld = true;
			startingScreenPoint = activeCamera.WorldToScreenPoint(gameObject.transform.position);
			// The offset keeps the grabbed point under the pointer, so the object does not jump
			// when the drag starts.
			startingOffset = gameObject.transform.position - activeCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, startingScreenPoint.z));
		}

		if(Input.GetMouseButtonUp(0)) {
			isHeld = false;
		}
	
		if(isHeld) {
			var screenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, startingScreenPoint.z);
			var worldPoint = activeCamera.ScreenToWorldPoint(screenPoint) + startingOffset;
			newPosition = transform.parent == null ? worldPoint : transform.parent.InverseTransformPoint(worldPoint);
			newPosition.y = transform.localPosition.y;
			newPosition.z = transform.localPosition.z;

			// Blends 80% of this frame's speed with 20% of the previous value: moving 2 units in
			// 0.02 s from a velocity of 0 gives 80.
			velocity = velocity * 0.2f + ((newPosition.x - transform.localPosition.x) / Time.deltaTime) * 0.8f;
		}
		else {
			// Raising dragFactor to deltaTime keeps the decay frame-rate independent: with 0.2,
			// velocity falls to a fifth each second.
			velocity *= Mathf.Pow(dragFactor, Time.deltaTime);
			if(velocity > maxSpeed) {
				velocity = maxSpeed;
			}
			else if(velocity < -maxSpeed) {
				velocity = -maxSpeed;
			}
			newPosition.x += velocity * Time.deltaTime;
		}

		if(Input.GetKey(KeyCode.LeftArrow)) {
			velocity -= 128f * Time.deltaTime;
		}

		if(Input.GetKey(KeyCode.RightArrow)) {
			velocity += 128f * Time.deltaTime;
		}
		
		if(newPosition.x < minX) {
			newPosition.x = minX;
			if(velocity < 0) {
				// With bounceFactor 0.01, a velocity of -50 becomes 0.5, a small rebound away from
				// the edge.
				velocity *= -bounceFactor;
			}
		}
		
		if(newPosition.x > maxX) {
			newPosition.x = maxX;
			if(velocity > 0) {
				velocity *= -bounceFactor;
			}
		}

		transform.localPosition = newPosition;
	}
}
