/*
 * At start, activates the slider on the camera's Buttons child, or deactivates it when enable is
 * false; does nothing when that child is missing.
 */
using UnityEngine;

public class EnableButtons : MonoBehaviour {
	public bool enable = true;

	void Start () {
		GameObject buttons = Services.Camera.FindInChildren("Buttons");
		if(buttons != null) {
			if(enable) {
				Services.Camera.FindInChildren("Buttons").GetComponent<SliderScript>().Activate();
			}
			else {
				Services.Camera.FindInChildren("Buttons").GetComponent<SliderScript>().Deactivate();
			}
		}
	}
	
	void Update () {
	
	}
}
