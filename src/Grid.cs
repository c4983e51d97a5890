/*
 * Scrolls the material's texture offset by scrollSpeed per second while the renderer is enabled.
 */
using UnityEngine;

public sealed class Grid : MonoBehaviour {
	public Vector2 scrollSpeed = Vector2.zero;

	void Start () {
	
	}
	
	void Update () {
		if(renderer.enabled) {
			renderer.material.mainTextureOffset += scrollSpeed * Time.deltaTime;
		}
	}
}
