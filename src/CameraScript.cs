/*
 * Moves the camera, and the point it looks at, toward weighted averages of registered pulls.
 * Adding, removing or changing a pull marks the targets dirty, and Update recomputes them only
 * then. Both the position and the look-at point steer toward their targets with an arrive
 * behaviour whose change per frame is capped. The look-at point is also kept inside a tether
 * sphere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class CameraScript : MonoBehaviour {

	private PauseControllerScript pauseControllerScript;

	/// <summary>
	/// Pulls for where the camera sits and where it looks; each added pull is subscribed so its
	/// changes mark the targets dirty.
	/// </summary>
	private IList<CameraPull> positionPulls;
	private IList<CameraPull> lookAtPulls;

	private bool isDirty;

	private Vector3 targetPosition;
	private Vector3 targetLookAt;

	private Vector3 positionVelocity;
	public Vector3 lookAtPosition;
	private Vector3 lookAtVelocity;

	public Vector3 initialLookAt = Vector3.zero;

	public float positionSpeed = 100.0f;
	public float positionForce = 1.0f;
	public float positionSlowingDistance = 100.0f;

	public float lookAtSpeed = 100.0f;
	public float lookAtForce = 1.0f;
	public float lookAtSlowingDistance = 100.0f;

	public bool lookAtTetherEnabled = true;
	public Vector3 lookAtTether = Vector3.zero;
	public float lookAtTetherRadius = 40.0f;

	void Awake() {
		this.pauseControllerScript = GameObject.Find( "PauseController" ).GetComponent<PauseControllerScript>();
		this.positionPulls = new List<CameraPull>();
		this.lookAtPulls = new List<CameraPull>();
	}

	// Use this for initialization
	void Start () {
		this.isDirty = false;
		// Until the first pulls arrive the camera holds its place and looks at initialLookAt.
		this.targetPosition = this.transform.position;
		this.targetLookAt = this.initialLookAt;

		this.positionVelocity = Vector3.zero;
		this.lookAtPosition = this.initialLookAt;
		this.lookAtVelocity = Vector3.zero;
	}

	public void AddPositionPull( CameraPull cameraPull ) {
		this.positionPulls.Add( cameraPull );
		cameraPull.Changed += this.markDirty;
		this.markDirty();
	}

	public void RemovePositionPull( CameraPull cameraPull ) {
		this.positionPulls.Remove( cameraPull );
		// Unsubscribes so that a removed pull no longer marks the camera dirty.
		cameraPull.Changed -= this.markDirty;
		this.markDirty();
	}

	public void AddLookAtPull( CameraPull cameraPull ) {
		this.lookAtPulls.Add( cameraPull );
		cameraPull.Changed += this.markDirty;
		this.markDirty();
	}

	public void RemoveLookAtPull( CameraPull cameraPull ) {
		this.lookAtPulls.Remove( cameraPull );
		cameraPull.Changed -= this.markDirty;
		this.markDirty();
	}

	private void markDirty() {
		this.isDirty = true;
	}
	
	// Update is called once per frame
	void Update () {

		// While paused, neither the targets nor the motion update, and both velocities keep their
		// values until play resumes.
		if( pauseControllerScript.IsPaused ) {
			return;
		}

		if( this.isDirty ) {
			// With no pulls, the previous target stays. Pulls at (0,0,0) with weight 1 and
			// (30,0,0) with weight 2 give (20,0,0).
			if( this.positionPulls.Count > 0 ) {
				this.targetPosition = Vector3.zero;
				float weight = 0;
				
				foreach( CameraPull cameraPull in positionPulls ) {
					this.targetPosition += cameraPull.Position * cameraPull.Weight;
					weight += cameraPull.Weight;
				}
				
				this.targetPosition /= weight;
			}
			
			if( this.lookAtPulls.Count > 0 ) {
				this.targetLookAt = Vector3.zero;
				float weight = 0;
				
				foreach( CameraPull cameraPull in lookAtPulls ) {
					this.targetLookAt += cameraPull.Position * cameraPull.Weight;
					weight += cameraPull.Weight;
				}
				
				this.targetLookAt /= weight;
			}

			this.isDirty = false;
		}

		Vector3 positionSteering = Steering.Arrive( this.transform.position, this.positionVelocity, this.targetPosition, this.positionSpeed, this.positionSlowingDistance );
		// Caps the velocity change per frame; force 1 at 60 frames a second allows about 0.017 per
		// frame.
		positionSteering = Vector3.ClampMagnitude( positionSteering, this.positionForce * Time.deltaTime );
		this.positionVelocity = this.positionVelocity + positionSteering;
		this.transform.position = this.transform.position + this.positionVelocity * Time.deltaTime;

		Vector3 lookAtSteering = Steering.Arrive( this.lookAtPosition, this.lookAtVelocity, this.targetLookAt, this.lookAtSpeed, this.lookAtSlowingDistance );
		lookAtSteering = Vector3.ClampMagnitude( lookAtSteering, this.lookAtForce * Time.deltaTime );
		this.lookAtVelocity = this.lookAtVelocity + lookAtSteering;
		this.lookAtPosition = this.lookAtPosition + this.lookAtVelocity * Time.deltaTime;

		// A look-at point 50 from the tether, with radius 40, is pulled back to 40 along the same
		// direction.
		if( this.lookAtTetherEnabled ) {
			Vector3 difference = lookAtPosition - lookAtTether;
			if( difference.sqrMagnitude > ( this.lookAtTetherRadius * this.lookAtTetherRadius ) ) {
				this.lookAtPosition = lookAtTether + difference.normalized * this.lookAtTetherRadius;
			}
		}

		// The camera aims at the smoothed point rather than the raw target, so changes of aim
		// glide.
		this.transform.LookAt( this.lookAtPosition );
	}
}
