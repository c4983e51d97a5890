/*
 * A weighted point that the camera averages; setting Weight or Position raises Changed only when
 * the value actually differs.
 */
using System;
using UnityEngine;

public sealed class CameraPull {

	public event Action Changed;

	private float weight;
	public float Weight {
		get { return this.weight; }
		set { 
			if( this.weight != value ) {
				this.weight = value;
				this.Changed();
			}
		}
	}

	private Vector3 position;
	public Vector3 Position {
		get { return this.position; }
		set { 
			if( this.position != value ) {
				this.position = value;
				this.Changed();
			}
		}
	}

	public CameraPull( float weight, Vector3 position ) {
		this.weight = weight;
		this.position = position;
		// The empty handler means the setters never raise a null event.
		this.Changed += delegate {};
	}
	
}
