/*
 * When this object's button is activated, focuses the menu camera on menuCameraFocusPoint. With a
 * delay of zero it focuses at once; otherwise Update counts delay seconds first.
 */
using UnityEngine;

public sealed class ChangeFocusActivated : MonoBehaviour {
	void Awake () {
		var script = gameObject.GetComponent<MeshButtonScript>();
		script.Activated += () 
			=>{
				if(delay == 0) {
					perform ();
				}
				else {
					isActivated = true;
				}
			};
	}
	
	void Start () {
		time = 0;
	}
	
	void Update () {
		if(isActivated) {
			time += Time.deltaTime;
			if(time >= delay) {
				// Clearing the flag before perform means each activation focuses only once.
				isActivated = false;
				time = 0;
				perform();
			}
		}
	}

	private void perform() {
		GameObject.Find("Camera").GetComponent<MenuCameraScript>().Focus(menuCameraFocusPoint);
	}
	
	public MenuCameraFocusPoint menuCameraFocusPoint;
	public float delay = 0f;
	private bool isActivated = false;
	private float time;
}
