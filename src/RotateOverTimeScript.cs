/*
 * Spins the object each unpaused frame by rotationSpeed degrees per second around its own x, y and
 * z axes.
 */
using UnityEngine;

public sealed class RotateOverTimeScript : MonoBehaviour
{
	public Vector3 rotationSpeed = Vector3.one;
	private PauseControllerScript pauseControllerScript;

	private void Awake()
	{
		this.pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
	}
	
	private void Update()
	{
		if( this.pauseControllerScript.IsPaused == true ) {
			return;
		}

		// The three rotations are applied one after another, so each later turn uses the axes
		// already turned by the earlier ones.
		transform.Rotate(Vector3.right, rotationSpeed.x * Time.deltaTime);
		transform.Rotate(Vector3.up, rotationSpeed.y * Time.deltaTime);
		transform.Rotate(Vector3.forward, rotationSpeed.z * Time.deltaTime);
	}
}
