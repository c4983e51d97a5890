/*
 * Animates the scale between a flattened warpScale and the object's own scale, stepping Closed,
 * optionally Delaying, WarpingIn, Open, WarpingOut and back to Closed. Open, Close and
 * OpenWithDelay start a change only from a settled state, but they always record the request in
 * nextState. A handler subscribed in Awake acts on that request each time the warp settles, so a
 * request made mid-animation runs once the current animation ends. Every state change is raised
 * through OnWarpStateChanged.
 */
using UnityEngine;

public sealed class WarpScript : MonoBehaviour {
    public enum WarpState { Closed, Delaying, WarpingIn, Open, WarpingOut }

    public delegate void DelegateOnWarpStateChanged(WarpState state);    
    public event DelegateOnWarpStateChanged OnWarpStateChanged;

    public bool openOnAwake = true;
    public bool startOpen = false;

    public float warpInTime = 0.3f;
    public float warpOutTime = 0.4f;

    public float delayTime = 0.2f;

    public Vector3 warpScalar = new Vector3(8, 0, 1);

    public WarpState State
    {
        get
        {
            return state;
        }
    }

    WarpState state;
    WarpState nextState;

    float time;

    Vector3 targetScale;
    Vector3 warpScale;

    void Awake() {
        OnWarpStateChanged += delegate(WarpState state) {
            switch (state) {
                case WarpState.Open:
                    // For example, Close during WarpingIn only records Closed. When Open is then
                    // reached, this starts the warp-out.
                    if (nextState == WarpState.Closed) {
                        Close();
                    }
                    break;
                case WarpState.Closed:
                    if (nextState == WarpState.Open) {
                        Open();
                    } else if (nextState == WarpState.Delaying) {
                        OpenWithDelay();
                    }
                    break;
            }
        };

        targetScale = transform.localScale;
        // Scales component by component: the default warpScalar (8, 0, 1) on a scale of (1, 1, 1)
        // gives (8, 0, 1), a wide, flat shape.
        warpScale = Vector3.Scale(warpScalar, targetScale);

        // The handler was subscribed just above, so it receives this Open. With nextState also
        // Open, it does nothing.
        if (startOpen)
        {
            state = WarpState.Open;
            nextState = WarpState.Open;

            OnWarpStateChanged(WarpState.Open);

            transform.localScale = targetScale;
        }
        else {
            state = WarpState.Closed;
            nextState = WarpState.Closed;

            transform.localScale = warpScale;
        }
    }

    // Use this for initialization
    void Start() {
        // If startOpen is also set, the state is already Open, so this only records Delaying as
        // pending.
        if (openOnAwake) {
            OpenWithDelay();
        }
    }
	
	// Update is called once per frame
	void Update () {
        switch (state) {
            case WarpState.Delaying:
                time += Time.deltaTime;

                // time restarts from zero so the warp-in measures its own duration.
                if (time > delayTime) {
                    state = WarpState.WarpingIn;

                    OnWarpStateChanged(WarpState.WarpingIn);

                    time = 0;
                }
                break;
            case WarpState.WarpingIn:
                time += Time.deltaTime;
    
                // Clamping lets the exact equality below be reached. With warpInTime 0.3 and time
                // 0.32, time becomes 0.3, the lerp factor is 1 and the state becomes Open.
                if (time > warpInTime) {
                    time = warpInTime;
                }
    
                transform.localScale = Vector3.Lerp(warpScale, targetScale, time / warpInTime);
    
                if (time == warpInTime) {
                    state = WarpState.Open;

                    OnWarpStateChanged(WarpState.Open);

                    transform.localScale = targetScale;
    
                    time = 0;
                }
                break;
            case WarpState.WarpingOut:
                time += Time.deltaTime;
    
                // Same clamp as the warp-in, so the lerp factor never exceeds 1 and Closed is
                // reached exactly.
                if (time > warpOutTime) {
                    time = warpOutTime;
                }
    
                transform.localScale = Vector3.Lerp(targetScale, warpScale, time / warpOutTime);
    
                if (time == warpOutTime) {
                    state = WarpState.Closed;

                    OnWarpStateChanged(WarpState.Closed);

                    transform.localScale = warpScale;
    
                    time = 0;
                }
                break;
        }
	}

    public void OpenWithDelay() {
        // A zero or negative delay skips Delaying and starts the warp-in at once.
        if (delayTime > 0) {
            if (state == WarpState.Closed) {
                state = WarpState.Delaying;

                OnWarpStateChanged(WarpState.Delaying);
    
                time = 0;
    
                transform.localScale = warpScale;
            }
        } else {
            // Open records Open as pending, but the assignment that follows replaces it with
            // Delaying.
            Open();
        }

        // A pending Delaying makes the settle handler open with the delay once closed.
        nextState = WarpState.Delaying;
    }

    public void Open() {
        if (state == WarpState.Closed) {
            state = WarpState.WarpingIn;

            OnWarpStateChanged(WarpState.WarpingIn);
    
            time = 0;
    
            transform.localScale = warpScale;
        }

        nextState = WarpState.Open;
    }
    
    public void Close() {
        if (state == WarpState.Open) {
            state = WarpState.WarpingOut;

            OnWarpStateChanged(WarpState.WarpingOut);
    
            time = 0;
    
            // Scale restarts from the full size so the warp-out begins from it.
            transform.localScale = targetScale;
        }

        nextState = WarpState.Closed;
    }
}
