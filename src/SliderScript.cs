/*
 * Slides its object between a start and an end local position, driven by a 0-to-1 animation that
 * waits delay seconds and then runs linearly or with overshoot over time seconds. Start builds the
 * animation, fixes both positions, places the object at start and activates if startOnAwake is
 * set. Activate plays toward end and Deactivate plays back toward start. Update applies the
 * animation value every frame and fires the slide callbacks when a slide finishes.
 */
using UnityEngine;
using System;

public class SliderScript : MonoBehaviour {

    public GameObject target;
    public Vector3 optionalTarget = Vector3.zero;
    public bool targetIsStart;
    public bool startOnAwake = true;
    public float time = 1f;
    public float delay;

    public bool overshoot;
    public float tension;

    public Action OnSlideIn;

    public Action OnSlideOut;

    public Action OnSlideStart;

    private Vector3 start;
    private Vector3 end;

    private IAnimation moveAnim;

    /// <summary>
    /// Set by Activate and cleared by Deactivate. It picks the direction in Update and stops either
    /// call from restarting a slide that is already heading that way.
    /// </summary>
    private bool forward;

    private void Awake() {
        // Empty handlers let the delegates be invoked without null checks.
        OnSlideIn += () => {};
        OnSlideOut += () => {};
        OnSlideStart += () => {};
    }

    private void Start() {
        if (overshoot) {
            moveAnim = DelayAnimation.Create(0f, delay).Chain(
                OvershootAnimation.Create(0f, 1f, time, tension)
            );
        } else {
            moveAnim = DelayAnimation.Create(0f, delay).Chain(
                LerpAnimation.Create(0f, 1f, time)
            );
        }
        forward = false;

        // Example: with no target, optionalTarget (0,5,0) and the object at the origin,
        // targetIsStart false slides from (0,0,0) to (0,5,0), while targetIsStart true starts at
        // (0,5,0) and slides back to the origin.
        if (target != null) {
            start = targetIsStart ? target.transform.localPosition : transform.localPosition;
            end = targetIsStart ? transform.localPosition : target.transform.localPosition;
        } else {
            start = targetIsStart ? transform.localPosition + optionalTarget : transform.localPosition;
            end = targetIsStart ? transform.localPosition : transform.localPosition + optionalTarget;
        }

        transform.localPosition = start;

        if (startOnAwake) {
            Activate();
        }
    }

    private void Update() {
        moveAnim.Update(Time.deltaTime);
        switch (moveAnim.State) {
            case AnimationState.Playing:
                if (forward) {
                    transform.localPosition = Vector3.Lerp(start, end, moveAnim.Current);
                } else {
                    // Deactivate replays the same 0-to-1 animation, so the lerp endpoints are
                    // swapped here instead.
                    transform.localPosition = Vector3.Lerp(end, start, moveAnim.Current);
                }
            break;

            case AnimationState.Finished:
                // Arriving at the object's own original position (end when targetIsStart is true,
                // start otherwise) fires OnSlideIn; arriving at the other endpoint fires
                // OnSlideOut.
                if (forward) {
                    transform.localPosition = end;
                    if (targetIsStart) {
                        OnSlideIn();
                    } else {
                        OnSlideOut();
                    }
                } else {
                    transform.localPosition = start;
                    if (targetIsStart) {
                        OnSlideOut();
                    } else {
                        OnSlideIn();
                    }
                }
                moveAnim.Reset();
            break;
        }

        // Pressing the K and L keys also triggers Activate and Deactivate.
        if (Input.GetKeyDown(KeyCode.K)) {
            Activate();
        }
        if (Input.GetKeyDown(KeyCode.L)) {
            Deactivate();
        }
    }

    public void Activate() {
        // moveAnim stays null until Start, so calls made before then are ignored.
        if (!forward && moveAnim != null) {
            OnSlideStart();
            moveAnim.Reset();
            moveAnim.Play();
            forward = true;
        }
    }

    public void Deactivate() {
        if (forward && moveAnim != null) {
            OnSlideStart();
            moveAnim.Reset();
            moveAnim.Play();
            forward = false;
        }
    }
}
