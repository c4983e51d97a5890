/*
 * Shows this object's mesh renderer when slideScript starts a slide and hides it when the slide
 * ends: at slide-out by default, or at slide-in when disableOnSlideOut is false.
 */
using UnityEngine;

public class DisableMeshRendererOnSlide : MonoBehaviour {
	public SliderScript slideScript;
	public bool disableOnSlideOut = true;

	void Start () {
		slideScript.OnSlideStart += () => {
			gameObject.GetComponent<MeshRenderer>().enabled = true;
		};
		
		if(disableOnSlideOut) {
			slideScript.OnSlideOut += () => {
				gameObject.GetComponent<MeshRenderer>().enabled = false;
			};
		}
		else {
			slideScript.OnSlideIn += () => {
				gameObject.GetComponent<MeshRenderer>().enabled = false;
			};
		}
	}
	
	void Update () {
	
	}
}
