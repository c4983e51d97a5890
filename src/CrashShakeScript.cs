/*
 * Subscribes in Awake and shakes this object's ShakeScript by shake for duration whenever the
 * multiplier tracker reports a multiplier of 1.
 */
using UnityEngine;

public sealed class CrashShakeScript : MonoBehaviour {

	public Vector3 shake = Vector3.one*0.75f;
	
	public float duration = 8;

	void Awake() {

		ShakeScript shakeScript = this.GetComponent<ShakeScript>();
		
		GameObject.Find( "MultiplierTracker" ).GetComponent<MultiplierTrackerScript>().MultiplierChanged += delegate(int multiplierSnapshot) {

			if( multiplierSnapshot == 1 ) {
				shakeScript.Shake( this.shake, this.duration );
			}

		};

	}
}
