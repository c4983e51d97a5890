/*
 * Flickers the renderer while the button is Down and shows it steadily otherwise; invert swaps
 * which steady state is shown. State changes set isFlickering, and Update does the toggling.
 */
using UnityEngine;

public sealed class FlickerButtonDownScript : MonoBehaviour {

	public MeshButtonScript meshButtonScript;
	public bool invert = false;
	private MeshRenderer meshRenderer;
	private bool isFlickering = false;
	private float flickerTime = 0.01f;
	private float time;

	private void Awake() {
		if(meshButtonScript == null) {
			meshButtonScript = gameObject.GetComponent<MeshButtonScript>();
		}
		
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		meshButtonScript.StateChanged += (MeshButtonScript.ButtonState stateSnapshot) => 
		{
			if(stateSnapshot == MeshButtonScript.ButtonState.Down) {
				isFlickering = true;
				meshRenderer.enabled = invert;
			}
			else {
				isFlickering = false;
				meshRenderer.enabled = !invert;
			}
		};
	}

	void Start () {
		isFlickering = false;
		time = 0f;
	}
	
	void Update () {
		if(isFlickering) {
			time += Time.deltaTime;

			// Toggles once for each whole flickerTime elapsed and keeps the remainder: at 0.01 s,
			// a 0.035 s frame toggles three times and leaves 0.005.
			while(time >= flickerTime) {
				meshRenderer.enabled = !meshRenderer.enabled;
				time -= flickerTime;
			}
		}
	}
}
