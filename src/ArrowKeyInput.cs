/*
 * Turns single arrow-key presses into one-step player moves and resizes, and ignores keys while
 * the pause controller reports a pause. Up and down change the desired grid position by one, and
 * left and right change the desired size by one. Pressing both keys of a pair in the same frame
 * cancels that pair. When MoveEnabled or ResizeEnabled is off, the press plays the blocked sound
 * instead. Scene objects named "PauseController" and "Player" must exist when Awake runs.
 */
using UnityEngine;

public sealed class ArrowKeyInput : MonoBehaviour, IPlayerInput {
    public KeyCode upKey = KeyCode.UpArrow;
    public KeyCode downKey = KeyCode.DownArrow;
    public KeyCode leftKey = KeyCode.LeftArrow;
    public KeyCode rightKey = KeyCode.RightArrow;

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

    /// <summary>
    /// Both switches start on, so input works until other code turns a switch off through the
    /// properties.
    /// </summary>
    void Awake() {
        moveEnabled = true;
        resizeEnabled = true;
        pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        player = GameObject.Find("Player").GetComponent<PlayerScript>();
    }

    void Update() {
        if (pauseController.IsPaused) {
            return;
        }

        // GetKeyDown is true only on the frame the key goes down, so holding a key gives one step,
        // not one per frame.
        bool upDown = Input.GetKeyDown(upKey);
        bool downDown = Input.GetKeyDown(downKey);
        bool leftDown = Input.GetKeyDown(leftKey);
        bool rightDown = Input.GetKeyDown(rightKey);

        //move up + down
        if (upDown) {
            // Up wins only when down is not also pressed; if both are, this check fails and the
            // else-if below is skipped, so neither key moves the player.
            if (!downDown) {
                if (moveEnabled) {
                    // The step builds on the last requested position rather than the current one,
                    // so quick presses add up: a desired position of 3 and two up presses give 4,
                    // then 5.
                    int position = player.DesiredPosition + 1;
                    player.SetPosGrid(position);
                    player.DesiredPosition = position;
                    player.MoveAnim(1);
                    player.FitInsideGate(player.Size, true);
                } else
                    AudioSource.PlayClipAtPoint(blockedSound, Vector3.zero);
            }
        }        
        else if (downDown) {
            if (moveEnabled) {
                int position = player.DesiredPosition - 1;
                player.SetPosGrid(position);
                player.DesiredPosition = position;
                player.MoveAnim(-1);
                player.FitInsideGate(player.Size, true);
            } else
                AudioSource.PlayClipAtPoint(blockedSound,Vector3.zero);
        }

        //Resize
        if (leftDown) {
            if (!rightDown) {
                if (resizeEnabled) {
                    // Size steps the same way from DesiredSize: a desired size of 2 and one left
                    // press request 1.
                    int size = player.DesiredSize - 1;
                    player.ResizeGrid(size);
                    player.DesiredSize = size;
                    player.ResizeAnim(-1);

                } else
                    AudioSource.PlayClipAtPoint(blockedSound,Vector3.zero);
            }
        }
        else if (rightDown) {
            if (resizeEnabled) {
                int size = player.DesiredSize + 1;
                player.ResizeGrid(size);
                player.DesiredSize = size;
                player.ResizeAnim(1);
            } else
                AudioSource.PlayClipAtPoint(blockedSound,Vector3.zero);
        }
    }
}
