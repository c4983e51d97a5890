/*
 * On activation, closes the assigned warp, or this object's own WarpScript; with neither, no
 * handler is added.
 */
using UnityEngine;

public sealed class WarpCloseActivated : MonoBehaviour {
	public WarpScript warp;
	
	void Awake () {
		if(warp == null) {
			warp = gameObject.GetComponent<WarpScript>();
		}
		
		if(warp) {
			gameObject.GetComponent<MeshButtonScript>().Activated += () 
				=>{
					warp.Close();
				};
		}
	}
}
