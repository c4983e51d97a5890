/*
 * A clickable mesh. It is pressed by its shortcut key, or by a single touch that begins on the
 * renderer's bounds, and it fires Activated on release. The state goes Up to Down and back to Up,
 * or to Disabled when singleActivation is set; Update has no Disabled case, so a disabled button
 * stops reacting. Update also smooths the object's own world velocity, so touches can be ignored
 * while the button moves. Activation is refused while the camera's TransitionScript is not Ready.
 */
using System;
using UnityEngine;

public sealed class MeshButtonScript : MonoBehaviour
{
    public bool singleActivation;
    public bool disableWhenMoving = true;
    public KeyCode shortcut;
    private Camera activeCamera;
    private MeshRenderer meshRenderer;
    private Vector3 previous;
    private Vector3 velocity;

    public enum ButtonState
    {
        Up, Down, Disabled
    }

    public delegate void ButtonStateHandler(ButtonState stateSnapshot);
    public event ButtonStateHandler StateChanged;

    private ButtonState state;

    public event Action Activated;

    public ButtonState State
    {
        get { return state; }
        private set
        {
            if (state == value)
            {
                return;
            }

            state = value;
            StateChanged(state);
        }
    }

    private void Awake()
    {
        // Empty handlers keep both events non-null, since the State setter and activate invoke
        // them without checking.
        Activated += delegate { };
        StateChanged += delegate(ButtonState stateSnapshot) { };
    }

    // Use this for initialization
    private void Start()
    {
        // state already holds Up, the enum's first value, so this call returns early and raises no
        // event.
        State = ButtonState.Up;
        GameObject go = GameObject.Find("Camera");
        this.activeCamera = go != null ? go.camera : GameObject.Find("Camera").camera;
        meshRenderer = gameObject.GetComponent<MeshRenderer>();

        previous = transform.position;
        velocity = Vector3.zero;
    }
	
	// Update is called once per frame
	private void Update ()
	{
        // Smoothed velocity, 25% old and 75% this frame's; moving 0.1 units in 0.02 s gives 5
        // units per second, which blends to 3.75 from rest.
        velocity = velocity * 0.25f + (transform.position - previous) * 0.75f / Time.deltaTime;
        previous = transform.position;

	    switch (state)
	    {
	        case ButtonState.Up:
	            // The key press goes Down and activates in the same frame; activate then sets Up
	            // or Disabled.
	            if (Input.GetKeyDown(shortcut))
	            {
	                State = ButtonState.Down;
	                activate();
	            }
                
                // Touch input is read only when multitouch is enabled and exactly one finger is
                // down.
                if (Input.multiTouchEnabled && Input.touchCount == 1)
                {
                    Touch touch = Input.touches[0];
                    switch (touch.phase)
                    {
	                    case TouchPhase.Began:
	                        // The test uses the renderer's world-space bounding box, not the exact
	                        // mesh, so corners of the box also count as hits.
	                        if (meshRenderer.bounds.IntersectRay(activeCamera.ScreenPointToRay(touch.position)))
	                        {
	                            // A squared speed under 1 means slower than 1 unit per second;
	                            // faster presses are ignored unless disableWhenMoving is off.
	                            if (velocity.sqrMagnitude < 1f || !disableWhenMoving)
	                            {
	                                State = ButtonState.Down;
	                            }
	                        }
	                        break;
	                }
	            }
	            break;
	        case ButtonState.Down:
                if (Input.multiTouchEnabled)
                {
                    if (Input.touchCount == 1)
                    {
                        // A button that starts moving while held is released without activating.
                        if (velocity.sqrMagnitude < 1f || !disableWhenMoving)
                        {
                            Touch touch = Input.touches[0];

                            switch (touch.phase)
                            {
                                case TouchPhase.Canceled:
                                    State = ButtonState.Up;
                                    break;
                                case TouchPhase.Moved:
                                    // Sliding off the bounds releases the press; a stationary
                                    // finger keeps the button Down.
                                    if (!meshRenderer.bounds.IntersectRay(activeCamera.ScreenPointToRay(touch.position)))
                                    {
                                        State = ButtonState.Up;
                                    }
                                    break;
                                case TouchPhase.Ended:
                                    activate();
                                    break;
                            }
                        }
                        else
                        {
                            State = ButtonState.Up;
                        }
                    }
                    else
                    {
                        // Zero or several touches release a held press.
                        State = ButtonState.Up;
                    }
	            }
	            break;
	    }
	}
    
    /// <summary>
    /// While a TransitionScript on the camera is not Ready, activation is skipped and the state
    /// stays unchanged. Otherwise the state is set before Activated fires, so handlers already see
    /// Up or Disabled.
    /// </summary>
    private void activate()
    {
        if (activeCamera.GetComponent<TransitionScript>() != null
            && activeCamera.GetComponent<TransitionScript>().State != TransitionState.Ready)
        {
            return;
        }

        if (singleActivation)
        {
            State = ButtonState.Disabled;
        }
        else
        {
            State = ButtonState.Up;
        }

        Activated();
    }
}
