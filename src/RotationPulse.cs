using UnityEngine;

public sealed class RotationPulse : MonoBehaviour {

	private PauseControllerScript pauseController;
	
	public float MinRotation = -15f;
	public float MaxRotation = 15f;
	public float Period = 1f;
	public Vector3 Axis = Vector3.back;

	private float time;
	private float rotation;

	// Use this for initialization
	void Start () {
		time = 0f;
		rotation = 0f;
		pauseController = GameObject.Find ("PauseController").GetComponent<PauseControllerScript> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Time stops accumulating while paused, so the pulse resumes from the same phase.
		if( pauseController.IsPaused ) {
			return;
		}

		time += Time.deltaTime;

		// Swings between MinRotation and MaxRotation; Util.Sinusoid ranges 0 to 1.
		rotation = MinRotation + Util.Sinusoid( time, Period ) * ( MaxRotation - MinRotation );
		this.transform.localRotation = Quaternion.AngleAxis( rotation, Axis );
		
	}
}
