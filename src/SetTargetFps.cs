/*
 * Sets the application frame-rate cap once at load, then destroys its own object.
 */
using UnityEngine;

public sealed class SetTargetFps : MonoBehaviour {

	public int targetFrameRate = 60;

	void Awake() {
		Application.targetFrameRate = targetFrameRate;
		Destroy( this.gameObject );
	}
}
