using UnityEngine;

public sealed class OscillatingCameraPull : MonoBehaviour {
	
	public float MinX = -32.0f;
	public float MaxX = 32.0f;
	public float Period = 3.0f;
	public float Weight = 1.0f;

	private CameraPull cameraPull;
	private float time;

	void Awake() {
		// Created in Awake so the pull exists before any Start registers it.
		cameraPull = new CameraPull( this.Weight, Vector3.zero );
	}

	// Use this for initialization
	void Start () {
		GameObject.Find( "Camera" ).GetComponent<CameraScript>().AddLookAtPull( cameraPull );

		this.time = 0;
	}
	
	// Update is called once per frame
	void Update () {

		time += Time.deltaTime;

		// Swings between MinX and MaxX around this object's x; Util.Oscillate ranges -1 to 1.
		Vector3 position = this.transform.position + new Vector3( MinX + ( Util.Oscillate( this.time, Period ) + 1 )/2*( MaxX - MinX ), 0, 0 );

		cameraPull.Position = position;

	}
}
