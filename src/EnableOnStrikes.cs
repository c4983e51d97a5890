/*
 * When the tracker's imperfect gate total is 3 or more, sets this object's MeshRenderer enabled to
 * enable on each such change.
 */
using UnityEngine;

public sealed class EnableOnStrikes : MonoBehaviour {

	public bool enable = true;

	// Use this for initialization
	void Start () {
		GameObject.Find( "MultiplierTracker" ).GetComponent<MultiplierTrackerScript>().TotalImperfectGatesChanged += delegate(int imperfectGates) {

			if( imperfectGates >= 3 ) {

				this.gameObject.GetComponent<MeshRenderer>().enabled = this.enable;
				
			}

		};
	}
	
}
