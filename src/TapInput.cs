using UnityEngine;

/// <summary>
/// Maps taps to one-step moves and resizes. On the left half, the lower half of the screen moves
/// down and the band from 50% to 80% of the height moves up; a tap in the top 20% does nothing. On
/// the right half, the upper half grows and the lower half shrinks. Update sends each new touch,
/// plus a left mouse press when a mouse is present, into handleContact. It then clears the moved
/// and resized flags, so each frame allows at most one move and one resize however many fingers
/// land. The rectangles are fixed from the screen size when the class is first used.
/// </summary>
public sealed class TapInput : MonoBehaviour, IPlayerInput {
    public AudioClip blockedSound;

    private bool moveEnabled;
    private bool resizeEnabled;

    public bool MoveEnabled {
        get { return moveEnabled; }
        set { moveEnabled = value; }
    }

    public bool ResizeEnabled {
        get { return resizeEnabled; }
        set { resizeEnabled = value; }
    }

    private PauseControllerScript pauseController;
    private PlayerScript player;

    bool moved, resized;

    void Awake() {
        moveEnabled = true;
        resizeEnabled = true;
        pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        player = GameObject.Find("Player").GetComponent<PlayerScript>();
    }

    void Start() {
        moved = false;
        resized = false;
    }

    // DOWN
    private static readonly Rect TouchAreaMoveDown = new Rect(0, 0, Screen.width * 0.5f, Screen.height * 0.5f);
    // UP
    private static readonly Rect TouchAreaMoveUp = new Rect(0, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.3f);
    // UP
    private static readonly Rect TouchAreaResizeUp = new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.height * 0.5f);
    // DOWN
    private static readonly Rect TouchAreaResizeDown = new Rect(Screen.width * 0.5f, 0f, Screen.width * 0.5f, Screen.height * 0.5f);

    /// <summary>
    /// When paused, the frame returns before the flags are cleared, but they are always cleared at
    /// the end of the last unpaused frame, so they are already false.
    /// </summary>
    void Update() {
        if (pauseController.IsPaused) {
            return;
        }

        //ios devices
        foreach (Touch t in Input.touches) {
            if(t.phase == TouchPhase.Began) {
                this.handleContact(t.position);
            }
        }

        //test in editor
        if (Input.mousePresent && Input.GetMouseButtonDown(0)) {
            this.handleContact(Input.mousePosition);
        }

        // Clearing only after all contacts are handled is what limits each frame to one step of
        // each kind.
        moved = false;
        resized = false;
    }

    /// <summary>
    /// The rectangles are checked in order and the first match wins. They do not overlap, so each
    /// point maps to at most one action. A disabled action plays the blocked sound for every tap,
    /// even after a step in the same frame. Steps build on DesiredPosition and DesiredSize, so taps
    /// across several frames add up: a desired position of 3 and two up taps request 4 and then 5.
    /// </summary>
    void handleContact(Vector2 screenPosition) {
        if (TouchAreaMoveDown.Contains(screenPosition)) {
            if (moveEnabled) {
                if (!moved) {
                    int position = player.DesiredPosition - 1;
                    player.SetPosGrid(position);
                    player.DesiredPosition = position;
                    player.MoveAnim(-1);
                    player.FitInsideGate(player.Size, true);

                    moved = true;
                }
            } else
                AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
        }
        else if (TouchAreaMoveUp.Contains(screenPosition)) {
            if (moveEnabled) {
                if (!moved) {
                    int position = player.DesiredPosition + 1;
                    player.SetPosGrid(position);
                    player.DesiredPosition = position;
                    player.MoveAnim(1);
                    player.FitInsideGate(player.Size, true);

                    moved = true;
                }
            } else
                AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
        }

        else if (TouchAreaResizeUp.Contains(screenPosition)) {
            if (resizeEnabled) {
                if (!resized) {
                    int size = player.DesiredSize + 1;
                    player.ResizeGrid(size);
                    player.DesiredSize = size;
                    player.ResizeAnim(1);

                    resized = true;
                }
            } else
                AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
        }
        else if (TouchAreaResizeDown.Contains(screenPosition)) {
            if (resizeEnabled) {
                if (!resized) {
                    int size = player.DesiredSize - 1;
                    player.ResizeGrid(size);
                    player.DesiredSize = size;
                    player.ResizeAnim(-1);

                    resized = true;
                }
            } else
                AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
        }
    }
}
