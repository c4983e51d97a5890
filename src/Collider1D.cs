/*
 * Holds a one-dimensional collider, a position, an extent on each side and a CollisionState, that
 * CollisionChecker advances each frame; it registers with the checker in Start and unregisters in
 * OnDestroy.
 */
using UnityEngine;

public sealed class Collider1D : MonoBehaviour {
	public float Position {get; set;}
	public float Width {get; set;}
	public CollisionState State {get; set;}
	public BaseEntity baseEntity;
	public bool isTrigger;
	private CollisionChecker collisionChecker;
	
	void Start() {
		collisionChecker = GameObject.Find("CollisionChecker").GetComponent<CollisionChecker>();
		collisionChecker.Colliders.Add(this);
	}
	
	void OnDestroy() {
		collisionChecker.Colliders.Remove(this);
	}
}
