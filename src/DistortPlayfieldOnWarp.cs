/*
 * Jolts each divider line along z when a WarpScript on the same object starts warping in (-400) or
 * warping out (+400).
 */
using UnityEngine;

public sealed class DistortPlayfieldOnWarp : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		this.gameObject.GetComponent<WarpScript>().OnWarpStateChanged += delegate( WarpScript.WarpState state ) {

			if( state == WarpScript.WarpState.WarpingIn ) {

				WarpField( -400f );

			} else if( state == WarpScript.WarpState.WarpingOut ) {

				WarpField( 400f );

			}

		};

	}

	void WarpField( float amount ) {
		// The lines are looked up on every warp, so dividers added later are included.
		WobblyLineCpu[] lines = GameObject.Find("Dividers").GetComponentsInChildren<WobblyLineCpu>();

		foreach( WobblyLineCpu line in lines) {		

			line.Disturb( 0.4f, new Vector3(0, 0, amount), 0.3f );

		}

	}
}
