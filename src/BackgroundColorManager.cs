/*
 * Fades the camera background and the fog between colours requested by prioritised
 * ColorApplication entries. Apply, ApplyImmediate and Withdraw keep a list of requests and target
 * the one with the highest priority. Update then blends from the previous target to the new one
 * over transitionTime and raises CurrentPaletteChanged on each blended frame. When the object is
 * destroyed, the initial colour is put back on the camera and the fog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class BackgroundColorManager : MonoBehaviour {

	// EVENTS
	
	public event Action<Color> CurrentPaletteChanged;

	// MEMBERS
	
	public Color initialColor;
	public float transitionTime = 3f;
	
	
	// PRIVATE

	private readonly List<ColorApplication> applications;

	private Color currentColor;
	private Color previousColor;
	private Color targetColor;

	private ColorApplication targetApplication;

	private float time;

	private Camera activeCamera;


	public Color CurrentPalette {
		get { return currentColor; }
		private set {
			if( currentColor != value ) {
				currentColor = value;
				CurrentPaletteChanged( currentColor );
			}
		}
	}

	public BackgroundColorManager() {
		this.applications = new List<ColorApplication>();
	}

	void Awake() {
		// An empty handler lets the event be raised without a null check.
		this.CurrentPaletteChanged += delegate( Color color ) {};
		this.currentColor = new Color();
		this.previousColor = new Color();
		this.targetColor = new Color();

		this.activeCamera = GameObject.Find("Camera").camera;

	}

	void Start() {
		this.time = 0;

		// Starts at initialColor with priority 0, so any later request with priority 0 or more
		// replaces it.
		this.ApplyImmediate( new ColorApplication( initialColor, 0 ) );
	}

	void Update() {
		if( this.time < this.transitionTime ) {

			this.time += Time.deltaTime;

			if( this.time > this.transitionTime ) {
				this.time = this.transitionTime;
			}

			// With transitionTime 3 and time 1.5, the colour is halfway between the two.
			this.currentColor = Color.Lerp( this.previousColor, this.targetColor, this.time/this.transitionTime );
			CurrentPaletteChanged( this.currentColor );

			this.activeCamera.backgroundColor = this.currentColor;
			RenderSettings.fogColor = this.currentColor;
		}
	}
	
	void OnDestroy() {

		if( this.activeCamera != null ) {
			this.activeCamera.backgroundColor = this.initialColor;
		}
		
		RenderSettings.fogColor = this.initialColor;
	}

	public void Apply( ColorApplication application ) {

		if( application == null ) {
			return;
		}

		this.applications.Add( application );

		// Any request is taken when there is no target; otherwise less-or-equal lets a new request
		// of the same priority take over.
		if( this.targetApplication == null ) {
			this.targetApplication = application;
			this.transition( this.targetApplication.color );
		} else if( this.targetApplication.priority <= application.priority ) {
			this.targetApplication = application;
			this.transition( this.targetApplication.color );
		}
	}

	public void ApplyImmediate( ColorApplication application ) {

		if( application == null ) {
			return;
		}

		this.applications.Add( application );

		if( this.targetApplication == null ) {
			this.targetApplication = application;
			this.previousColor = application.color;
			this.targetColor = application.color;
			// A fade from the colour to itself makes Update write it from the next frame on.
			this.time = 0;
			CurrentPaletteChanged( this.targetColor );

		} else if( this.targetApplication.priority <= application.priority ) {
			this.targetApplication = application;
			this.previousColor = application.color;
			this.targetColor = application.color;
			this.time = 0;
			CurrentPaletteChanged( this.targetColor );
		}
	}

	public void Withdraw( ColorApplication application ) {

		if( application == null ) {
			return;
		}

		this.applications.Remove( application );

		// Only withdrawing the current target changes the colour; any other request just leaves
		// the list.
		if( this.targetApplication == application ) {
			this.updateCurrent();
		}
	}

	private void updateCurrent() {
		if( this.applications.Count > 0 ) {

			// Sort is ascending by priority, so the last entry has the highest priority.
			this.applications.Sort();
			this.targetApplication = this.applications[this.applications.Count - 1];
			this.transition( this.targetApplication.color );
		}
	}

	private void transition( Color nextPalette ) {
		// The fade starts from the old target rather than from the blended colour now shown, so a
		// change in mid-fade can jump.
		this.previousColor = this.targetColor;
		this.targetColor = nextPalette;
		this.time = 0;
	}
}
