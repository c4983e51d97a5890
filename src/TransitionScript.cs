/*
 * Runs scene changes as a timed state machine. Transit moves from Ready to Out, raises
 * OnTransitionStart and loads the scene in the background without activating it. Update activates
 * the scene once the out time has passed and loading is done, moves to In and raises
 * OnTransitionEnd. After the in time it returns to Ready. TransitAway goes from Ready to Away and
 * back to Ready the same way, raising OnTransitionAway instead.
 */
using UnityEngine;

public class TransitionScript : MonoBehaviour {
	// define the delegate type
	public delegate void TransitionHandler(Transition direction);
	
	public TransitionHandler OnTransitionStart;
	public TransitionHandler OnTransitionEnd;
	public TransitionHandler OnTransitionAway;
	
	TransitionState state;
	public TransitionState State {
		get { return state;}
	}
	
	Transition direction;
	public Transition Direction {
		get { return direction;}
	}
	
	public GameObject transitionOut;
	public float transitionOutTime = 0.5f;
	public float transitionInTime = 0.5f;
	public float transitionAwayTime = 1f;
	
	float time;
	
	AsyncOperation async;
	
	bool queued;
	string queuedScene;
	Transition queuedDirection;
	
	void Awake() {
		// Empty handlers let the events be invoked with no subscribers.
		OnTransitionStart += delegate {};
		OnTransitionEnd += delegate {};
		OnTransitionAway += delegate {};
		
		queued = false;
	}

	// Use this for initialization
	void Start () {
		time = 0;
	}
	
	// Update is called once per frame 
	void Update () {
		// A request made while busy is replayed here once the state is Ready again. Only the
		// latest request is kept, since each one overwrites the queued scene.
		if (queued && State == TransitionState.Ready) {
			queued = false;
			Transit(queuedScene, queuedDirection);
		}
	
		if (transitionOut == null) {
			print ("transitout was null");
			transitionOut = GameObject.Find("TransitionOut");
		}
	
		if (state == TransitionState.Out) {
			// mark time!
			time += Time.deltaTime;

			if (time > transitionOutTime) {
				if (async != null) {
					// Unity holds a load's progress at 0.9 while activation is withheld, so this
					// means loading has finished. With transitionOutTime 0.5, time must pass 0.5
					// and this must hold; a slow load keeps the state at Out.
					if (async.progress >= 0.9f) {
						async.allowSceneActivation = true;
						
						state = TransitionState.In;
						OnTransitionEnd(Transition.Left);
						
						time = 0;
					}
				}
			}
		} else if (state == TransitionState.In) {
			// mark time!
			time += Time.deltaTime;
			
			if (gameObject.GetComponent<AudioListener>() != null) {
				// While listeners from two scenes overlap, this one is switched off. It is
				// switched back on once it is the only one.
				if (FindObjectsOfType(typeof(AudioListener)).Length > 1) {
					if (gameObject.GetComponent<AudioListener>().enabled) {
						gameObject.GetComponent<AudioListener>().enabled = false;
					}
				} else if (!gameObject.GetComponent<AudioListener>().enabled) {				
					gameObject.GetComponent<AudioListener>().enabled = true;
				}
			}

			if (time > transitionInTime) {
				state = TransitionState.Ready;
				
				time = 0;
			}
		} else if (state == TransitionState.Away) {
			// mark time!
			time += Time.deltaTime;
			
			if (time > transitionAwayTime) {
				if (async != null) {
					if (async.progress >= 0.9f) {
						async.allowSceneActivation = true;
						
						state = TransitionState.Ready;
						
						time = 0;
					}
				}
			}
		}
	}
	
	public bool Transit(string scene, Transition direction) {
		if (State != TransitionState.Ready) {
			queued = true;
			queuedScene = scene;
			queuedDirection = direction;
			
			return false;
		}
		
		// transit TO scene
		
		time = 0;
	
		async = Application.LoadLevelAsync(scene);
		async.allowSceneActivation = false;
		
		// Raised before the stored direction changes, so handlers must use the argument rather
		// than Direction.
		OnTransitionStart(direction);
		
		this.direction = direction;
		
		state = TransitionState.Out;
		
		return true;
	}
	
	public bool TransitAway(string scene, Transition direction) {
		// Unlike Transit, a busy call here is dropped, not queued.
		if (State != TransitionState.Ready) {
			return false;
		}
		
		// transit TO scene
		
		time = 0;
	
		async = Application.LoadLevelAsync(scene);
		async.allowSceneActivation = false;
		
		OnTransitionAway(direction);
		
		state = TransitionState.Away;
		
		Services.Camera.GetComponent<Persistent>().destroyOnLoad = true;
		// After renaming, lookups by the name Camera no longer match this object.
		Services.Camera.name = "destroyed";
		
		return true;
	}
}
