/*
 * Toggles the mesh renderer at random intervals between frequencyMin and frequencyMax seconds
 * while flicker is true. flickerPrevious records whether the last frame flickered, so turning
 * flicker off re-enables the renderer once and then leaves it alone.
 */
using UnityEngine;

public sealed class FlashRendererScript : MonoBehaviour {

	public float frequencyMin = 0.05f;
	public float frequencyMax = 0.05f;
	public bool flicker = true;

	void Start () {
		time = 0f;
		nextFlickerTime = UnityEngine.Random.Range(frequencyMin, frequencyMax);
		meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if(meshRenderer == null) {
			Debug.LogError("No MeshRenderer found!");
			// Disabling the component stops Update from using a missing renderer.
			this.enabled = false;
		}
		
		flickerPrevious = flicker;
	}
	
	void Update () {
		if(flicker) {
			time += Time.deltaTime;
			if(time >= nextFlickerTime) {
				meshRenderer.enabled = !meshRenderer.enabled;
				time = 0f;
				nextFlickerTime = UnityEngine.Random.Range(frequencyMin, frequencyMax);
			}
			flickerPrevious = true;
		}
		else if(flickerPrevious) {
			meshRenderer.enabled = true;
			flickerPrevious = false;
		}
	}

	private float time;
	private float nextFlickerTime;
	private MeshRenderer meshRenderer;
	private bool flickerPrevious;
}
