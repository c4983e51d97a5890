/*
 * Steers the menu camera between linked focus points, and while it rests on one it reads swipes,
 * drags and arrow keys. The State property moves between Unfocused, Transitioning and Focused, and
 * fires StateChanged on each real change. Focus and FocusImmediate set the target point and the
 * state. Update then moves the camera by its velocity every frame. While Transitioning it steers
 * toward the point until within AcceptDistance; while Focused it steers toward the point plus a
 * slow drift and the average drag offset. The Go methods act only when Focused, so a new move
 * cannot begin mid-flight.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class MenuCameraScript : MonoBehaviour
{
    public GameObject initialFocusPoint;
    public float speed = 400f;
    public AudioClip swipeSound;
    public float slowingDistance = 100f;
    public float steeringForce = 100f;
    
    // No on screen dragging only via keyboard or buttons
    public bool dragEnabled = true;

    // Tiny swinging camera rotations
    public Vector3 drift = new Vector3(2, 1, 0);
    /// <summary>
    /// A swipe must be longer than this fraction of the geometric mean of the screen sides; on
    /// 1920x1080 the mean is 1440, so the threshold is 72 pixels.
    /// </summary>
    private static readonly float SwipeDistance = 0.05f;
    /// <summary>
    /// World distance from the target at which a transition counts as arrived and switches to
    /// Focused.
    /// </summary>
    private static readonly float AcceptDistance = 16f;
    /// <summary>
    /// Turns an averaged drag in pixels into a world offset: 100 pixels gives 3 units.
    /// </summary>
    private static readonly float TouchDisplacementScaling = 0.03f;

    public delegate void MenuCameraStateHandler(MenuCameraState stateSnapshot);
    public event MenuCameraStateHandler StateChanged;

    public enum MenuCameraState
    {
        // Staying, not doing anything
        Unfocused,
        // Transitioning between two points
        Transitioning,
        // Not moving, but snapped to a focus point
        Focused
    }

    private MenuCameraState state;
    private MenuCameraFocusPoint currentFocusPoint;
    /// <summary>
    /// Screen start position for each finger id seen beginning while Focused; it is cleared on
    /// arrival, so fingers from before then never count.
    /// </summary>
    private IDictionary<int, Vector2> touchStarts; 
    
    private Vector3 velocity;
    private float driftTime;

    public MenuCameraState State
    {
        get { return state; }
        set
        {
            // This guard means StateChanged fires only on a real change, so setting the same state
            // twice raises no event.
            if (state == value)
            {
                return;
            }

            state = value;
            // Invoked without a null check; Awake subscribes its handler before its own call to
            // Focus, so a handler is already present when the setter first runs.
            StateChanged(state);
        }
    }

    public MenuCameraFocusPoint CurrentFocusPoint
    {
        get { return currentFocusPoint; }
    }

	// Use this for initialization
	private void Awake ()
	{
	    touchStarts = new Dictionary<int, Vector2>();

        this.StateChanged += delegate(MenuCameraState stateSnapshot)
        {
            if (stateSnapshot == MenuCameraState.Focused)
            {
                // Restarting the clock on each arrival makes the drift start from zero offset at
                // the new point.
                driftTime = 0f;
            }
        };

        // Focus with false enters Transitioning, so the camera flies silently from wherever the
        // scene placed it to the initial point.
        if (initialFocusPoint != null)
	    {
            Focus(initialFocusPoint.GetComponent<MenuCameraFocusPoint>(), false);
	    }
	    else
	    {
	        currentFocusPoint = null;
	        // Written straight to the field, so StateChanged is not raised for the starting
	        // Unfocused state.
	        state = MenuCameraState.Unfocused;
	    }
	}

    private void Start()
    {
        velocity = Vector3.zero;
        driftTime = 0f;
    }

	// Update is called once per frame
	private void Update ()
	{
        // Base velocity mechanics
        transform.position += velocity * Time.deltaTime;

        // Unfocused has no case here, so only the velocity step above runs in that state.
        switch (state)
        {
            case MenuCameraState.Transitioning:
                // Unity's overloaded == also treats a destroyed focus point as null, so losing the
                // target stops the camera and leaves it Unfocused.
                if (currentFocusPoint == null)
                {
                    touchStarts.Clear();
                    velocity = Vector3.zero;
                    State = MenuCameraState.Unfocused;
                    break;
                }

                Vector3 towards = currentFocusPoint.CameraPosition - transform.position;

                // Arrive to destination point
                if (towards.sqrMagnitude > AcceptDistance*AcceptDistance)
                {
                    arrive(currentFocusPoint.CameraPosition);
                }
                else
                {
                    // Drops any recorded finger starts so a touch begun during the flight cannot
                    // count as a swipe once Focused.
                    touchStarts.Clear();
                    State = MenuCameraState.Focused;
                }

                break;
            case MenuCameraState.Focused:
                if (currentFocusPoint == null)
                {
                    velocity = Vector3.zero;
                    State = MenuCameraState.Unfocused;
                    break;
                }

                driftTime += Time.deltaTime;
                
                Vector2 touchSum = Vector2.zero;
                int touches = 0;

                if (dragEnabled)
                {
                    foreach (Touch touch in Input.touches)
                    {
                        switch (touch.phase)
                        {
                            case TouchPhase.Began:
                                touchStarts.Add(touch.fingerId, touch.position);
                                break;
                            case TouchPhase.Moved:
                            case TouchPhase.Stationary:
                                if (touchStarts.ContainsKey(touch.fingerId))
                                {
                                    // Start minus current, so the summed offset points opposite to
                                    // each finger's drag.
                                    touchSum += touchStarts[touch.fingerId] - touch.position;
                                    touches++;
                                }
                                break;
                            case TouchPhase.Canceled:
                                touchStarts.Remove(touch.fingerId);
                                break;
                            case TouchPhase.Ended:
                                if (touchStarts.ContainsKey(touch.fingerId))
                                {
                                    Vector2 diff = touch.position - touchStarts[touch.fingerId];

                                    // Compares squared lengths to avoid a square root; see
                                    // SwipeDistance for the pixel threshold.
                                    if (diff.sqrMagnitude > SwipeDistance*SwipeDistance*Screen.width*Screen.height)
                                    {
                                        // The larger axis decides the direction; a finger moved
                                        // left (negative x) goes right, and a finger moved down
                                        // (negative y in screen coordinates) goes up.
                                        if (Math.Abs(diff.x) > Math.Abs(diff.y))
                                        {
                                            if (diff.x < 0)
                                            {
                                                GoRight();
                                            }
                                            else
                                            {
                                                GoLeft();
                                            }
                                        }
                                        else
                                        {
                                            if (diff.y < 0)
                                            {
                                                GoUp();
                                            }
                                            else
                                            {
                                                GoDown();
                                            }
                                        }
                                    }

                                    // The start is removed whether or not the lift counted as a
                                    // swipe, so the finger id can begin again cleanly.
                                    touchStarts.Remove(touch.fingerId);
                                }
                                break;
                        }
                    }
                }

                // Subtle movement to create illusion of infinity
                Vector3 target = currentFocusPoint.CameraPosition
                    + new Vector3(Mathf.Sin(driftTime * 0.1f) * drift.x,
                        Mathf.Sin(driftTime * 0.2f) * drift.y,
                        Mathf.Sin(driftTime * 0.3f) * drift.z);

                // Average over the fingers held: two fingers each 100 pixels right of their start
                // give a sum of (-200, 0), and -200 × 0.03 / 2 = -3 on x.
                if (touches > 0)
                {
                    target += ((Vector3) touchSum)*TouchDisplacementScaling/touches;
                }

                // Steering toward a moving target keeps the camera trailing the drift and drag
                // smoothly rather than snapping to them.
                arrive(target);

                // Keys are read after steering; a Go call switches to Transitioning, which takes
                // effect on the next frame.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    GoUp();
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    GoDown();
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    GoLeft();
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    GoRight();
                }

                break;
        }
	}

    /// <summary>
    /// Picking the current point again does nothing: no event and no sound. A null point leaves the
    /// camera Unfocused. Otherwise the flight starts and the swipe sound can play at the world
    /// origin.
    /// </summary>
    public void Focus(MenuCameraFocusPoint focusPoint, bool playSwipeSound)
    {
        if (focusPoint == currentFocusPoint)
        {
            return;
        }

        currentFocusPoint = focusPoint;

        if (focusPoint == null)
        {
            State = MenuCameraState.Unfocused;
            return;
        }

        State = MenuCameraState.Transitioning;

        if (playSwipeSound)
        {
            AudioSource.PlayClipAtPoint(swipeSound, Vector3.zero);
        }
    }

    /// <summary>
    /// Plays the swipe sound; each Go method moves through this overload.
    /// </summary>
    public void Focus(MenuCameraFocusPoint focusPoint)
    {
        Focus(focusPoint, true);
    }

    /// <summary>
    /// Places the camera on the point at once and goes straight to Focused, skipping the
    /// Transitioning state and its arrival check.
    /// </summary>
    public void FocusImmediate(MenuCameraFocusPoint focusPoint)
    {
        if (focusPoint == currentFocusPoint)
        {
            return;
        }

        currentFocusPoint = focusPoint;

        if (focusPoint == null)
        {
            State = MenuCameraState.Unfocused;
            return;
        }

        transform.position = currentFocusPoint.CameraPosition;
        State = MenuCameraState.Focused;
    }

    /// <summary>
    /// Acts only when Focused and an up link exists. If the linked object has no
    /// MenuCameraFocusPoint, GetComponent gives null and Focus leaves the camera Unfocused.
    /// </summary>
    public void GoUp()
    {
        if (state != MenuCameraState.Focused || currentFocusPoint.focusPointUp == null)
        {
            return;
        }

        Focus(currentFocusPoint.focusPointUp.GetComponent<MenuCameraFocusPoint>());
    }

    /// <summary>
    /// Same rules as GoUp, using the down link.
    /// </summary>
    public void GoDown()
    {
        if (state != MenuCameraState.Focused || currentFocusPoint.focusPointDown == null)
        {
            return;
        }

        Focus(currentFocusPoint.focusPointDown.GetComponent<MenuCameraFocusPoint>());
    }

    /// <summary>
    /// Same rules as GoUp, using the left link.
    /// </summary>
    public void GoLeft()
    {
        if (state != MenuCameraState.Focused || currentFocusPoint.focusPointLeft == null)
        {
            return;
        }

        Focus(currentFocusPoint.focusPointLeft.GetComponent<MenuCameraFocusPoint>());
    }

    /// <summary>
    /// Same rules as GoUp, using the right link.
    /// </summary>
    public void GoRight()
    {
        if (state != MenuCameraState.Focused || currentFocusPoint.focusPointRight == null)
        {
            return;
        }

        Focus(currentFocusPoint.focusPointRight.GetComponent<MenuCameraFocusPoint>());
    }

    /// <summary>
    /// Steering arrival: the desired velocity points at the target at full speed, or proportionally
    /// slower inside slowingDistance. The change in velocity per call is capped at steeringForce.
    /// This cap is not scaled by frame time, so acceleration per second grows with frame rate.
    /// </summary>
    private void arrive(Vector3 target)
    {
        Vector3 towards = target - transform.position;
        Vector3 desired = towards.normalized;
        float distance = towards.magnitude;

        if (distance > slowingDistance)
        {
            desired *= speed;
        }
        else
        {
            // Linear ramp to zero at the target; at distance 50 with slowingDistance 100 and speed
            // 400, the desired speed is 200.
            desired *= speed*distance/slowingDistance;
        }
        
        // From rest, a desired velocity of 200 is clamped to a 100-unit change, so reaching it
        // takes at least two calls.
        Vector3 force = Vector3.ClampMagnitude(desired - velocity, steeringForce);
        velocity += force;
    }
}
