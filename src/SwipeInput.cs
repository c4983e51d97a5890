using System.Linq;
using UnityEngine;

/// <summary>
/// Turns vertical swipes into one-step moves and resizes. A finger that starts on the left half of
/// the screen controls position, and one that starts on the right half controls size; each is
/// tracked by its fingerId in its own slot. Update sends each touch's Began, Moved and Ended or
/// Canceled phases to Move or Resize. Those step the player by one when the finger has gone past
/// DeadZone pixels from an anchor point. Within one touch, a second step must go the opposite way
/// and needs DoubleMoveEnabled. The player and pause state are read through Services.
/// </summary>
public sealed class SwipeInput : MonoBehaviour, IPlayerInput {
    private const float DeadZone = 8;
    public AudioClip blockedSound;

    private PauseControllerScript pauseController;

    /// <summary>
    /// Static readonly rectangles are computed from the screen size once, when the class is first
    /// used, so a later change in resolution or orientation does not move them. The halves do not
    /// overlap, so one touch can claim at most one slot.
    /// </summary>
    static readonly Rect TouchMoveArea = new Rect(0f, 0f, Screen.width * 0.5f, Screen.height);

    static readonly Rect TouchResizeArea = new Rect(Screen.width * 0.5f, 0f, Screen.width * 0.5f, Screen.height);

    /// <summary>
    /// A slot value of -1 means no finger owns it. posFrom and resizeFrom are the grid values the
    /// next step counts from, and move and resize are the anchor points the swipe distance is
    /// measured from.
    /// </summary>
    private int posId, resizeId;
    private Vector2 move, resize;
    private int posFrom, resizeFrom;

    private float moveDir;
    private bool moved, resized;

    private float resizeDir;

    private bool positionEnabled, resizeEnabled, doubleMoveEnabled, blockedSoundEnabled;

    public bool MoveEnabled {
        get { return positionEnabled; }
        set { positionEnabled = value; }
    }

    public bool ResizeEnabled {
        get { return resizeEnabled; }
        set { resizeEnabled = value; }
    }

    public bool DoubleMoveEnabled {
        get { return doubleMoveEnabled; }
        set { doubleMoveEnabled = value; }
    }

    public bool BlockedSoundEnabled {
        get { return blockedSoundEnabled; }
        set { blockedSoundEnabled = value; }
    }

    void Awake() {
        pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        positionEnabled = true;
        resizeEnabled = true;
        blockedSoundEnabled = true;
        posId = -1;
        resizeId = -1;
        posFrom = 0;
        resizeFrom = 0;
        moved = false;
        resizeDir = 1;
        doubleMoveEnabled = true;

    }

    void Move(Touch t) {

        // After one step, with double moves off, the rest of the touch is ignored.
        if (moved && !doubleMoveEnabled) {
            return;
        }

        // The dot product with up is simply the swipe's y. Above zero counts as up, and zero or
        // below counts as down. The magnitude includes sideways travel, so a sideways drag can
        // also pass the dead zone. Example: anchor (100,200) and finger (103,190) give a magnitude
        // of about 10.4, which is over 8, and a dot of -10, so the player steps down.
        Vector3 swipe = t.position - move;
        float magnitude = swipe.magnitude;

        float dot = Vector2.Dot(Vector2.up, swipe);

        if (magnitude > DeadZone && !Services.PauseControllerScript.IsPaused) {
            if (dot > 0) {
                // The first step may go either way, and each later step must reverse the last one.
                // Example: from posFrom 4, swiping up and then back down requests 5 and then 4.
                if (!moved || (moved && moveDir < 0)) {

                        Services.PlayerScript.SetPosGrid(posFrom + 1);
                        Services.PlayerScript.DesiredPosition = posFrom + 1;
                        Services.PlayerScript.MoveAnim(1);
                        Services.PlayerScript.FitInsideGate(Services.PlayerScript.Size, true);

                        moved = true;
                        moveDir = 1;
                        // The anchor jumps to the finger, so the next step is measured from here,
                        // and posFrom takes the newly requested position.
                        move = t.position;
                        posFrom = Services.PlayerScript.DesiredPosition;
                    
                }
            } else {
                 if (!moved || (moved && moveDir > 0)) {
                    
                        Services.PlayerScript.SetPosGrid(posFrom - 1);
                        Services.PlayerScript.DesiredPosition = posFrom - 1;
                        Services.PlayerScript.MoveAnim(-1);
                        Services.PlayerScript.FitInsideGate(Services.PlayerScript.Size, true);

                        moved = true;
                        moveDir = -1;
                        move = t.position;
                        posFrom = Services.PlayerScript.DesiredPosition;
                    
                }

            }
        }

        // The anchor follows the finger while this vertical speed is below 0.5, or above 1 against
        // the last step direction. Because moveDir starts at 0, those direction cases never apply
        // before the first step.
        float velocity = t.deltaPosition.y*Time.deltaTime/t.deltaTime;

        if(Mathf.Abs(velocity) < 0.5f || (velocity > 1 && moveDir < 0) || (velocity < -1 && moveDir > 0))
            move = t.position;
    }

    /// <summary>
    /// Works like Move but for size, using the resize anchor and resizeFrom. Unlike Move, it starts
    /// ResizeAnim before setting DesiredSize.
    /// </summary>
    void Resize(Touch t) {

        if (resized && !doubleMoveEnabled) {
            return;
        }

        Vector3 swipe = t.position - resize;
        float magnitude = swipe.magnitude;

        float dot = Vector2.Dot(Vector2.up, swipe);

        if (magnitude > DeadZone && !Services.PauseControllerScript.IsPaused) {
            if (dot > 0) {
                
                    if (!resized || (resized && resizeDir < 0)) {

                        Services.PlayerScript.ResizeGrid(resizeFrom + 1);
                        Services.PlayerScript.ResizeAnim(1);
                        Services.PlayerScript.DesiredSize = resizeFrom + 1;

                        resized = true;
                        resizeDir = 1;
                        resize = t.position;
                        resizeFrom = Services.PlayerScript.DesiredSize;
                    }
                
            } else {

                    if (!resized || (resized && resizeDir > 0)) {

                        Services.PlayerScript.ResizeGrid(resizeFrom - 1);
                        Services.PlayerScript.ResizeAnim(-1);
                        Services.PlayerScript.DesiredSize = resizeFrom - 1;

                        resized = true;
                        resizeDir = -1;
                        resize = t.position;
                        resizeFrom = Services.PlayerScript.DesiredSize;
                    }
                

            }
        }

        float velocity = t.deltaPosition.y*Time.deltaTime/t.deltaTime;

        if(Mathf.Abs(velocity) < 0.5f || (velocity > 1 && resizeDir < 0) || (velocity < -1 && resizeDir > 0))
            resize = t.position;
    }

    /// <summary>
    /// Touches are handled in the order Input.touches lists them. Each phase check is separate, so
    /// one pass handles both the move slot and the resize slot for the same touch.
    /// </summary>
    void Update() {
        if (Services.PauseControllerScript.IsPaused) {
            return;
        }

        if(Input.touchCount == 0)
            return;

        foreach (Touch t in Input.touches) {
            if (t.phase == TouchPhase.Began) {
                // Only one finger may own the move slot. A second finger on the left half is
                // ignored until the first one ends or is canceled.
                if (posId == -1) {
                    if (TouchMoveArea.Contains(t.position)) {
                        posId = t.fingerId;
                        move = t.position;
                        // The step base comes from the current Pos here, not DesiredPosition, so a
                        // new touch starts from where the player is.
                        posFrom = Services.PlayerScript.Pos;
                        moved = false;
                        // When moves are off, the blocked sound plays once when the touch starts,
                        // not on every frame of the drag.
                        if (!positionEnabled && blockedSoundEnabled)
                            AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
                    }
                }
            }

            if (t.phase == TouchPhase.Moved) {
                if (t.fingerId == posId) {
                    if (positionEnabled)
                        Move(t);
                }
            }

            // The final movement is applied before the slot is freed, also when the system cancels
            // the touch.
            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                if (t.fingerId == posId) {
                    if (positionEnabled)
                        Move(t);

                    posId = -1;
                }
            }

            //--------------RESIZING------------------

            if (t.phase == TouchPhase.Began) {
                // A touch that started on the left half already owns the move slot and fails this
                // area test, so it never takes the resize slot too.
                if (resizeId == -1) {
                    if (TouchResizeArea.Contains(t.position)) {
                        resizeId = t.fingerId;
                        resize = t.position;
                        resizeFrom = Services.PlayerScript.Size;
                        resized = false;
                        if (!resizeEnabled && blockedSoundEnabled)
                            AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
                    }
                }
            }

            if (t.phase == TouchPhase.Moved) {
                if (t.fingerId == resizeId) {
                    if (resizeEnabled)
                        Resize(t);
                }
            }

            if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
                if (t.fingerId == resizeId) {
                    if (resizeEnabled)
                        Resize(t);

                    resizeId = -1;
                }
            }
        }

    }

}
