/*
 * On activation, finds the Buttons child under the camera service and deactivates its slider; does
 * nothing when that child is absent.
 */
using UnityEngine;

public class DisableButtonsOnActivated : MonoBehaviour {

	void Start () {
		MeshButtonScript script = gameObject.GetComponent<MeshButtonScript>();
		script.Activated += () =>
		{
			GameObject buttons = Services.Camera.FindInChildren("Buttons");
			if(buttons != null) {
				Services.Camera.FindInChildren("Buttons").GetComponent<SliderScript>().Deactivate();
			}
		};
	}
	
	void Update () {
	
	}
}
