using UnityEngine;

public sealed class PauseControllerScript : MonoBehaviour {
    public delegate void IsPausedHandler(bool isPaused);
    public event IsPausedHandler IsPausedChanged;

    public bool IsPaused {
        get {
            return isPaused;
        }
        set {
            if(isPaused != value) {
                isPaused = value;
                IsPausedChanged(isPaused);
            }
        }
    }

    private bool isPaused;

    private void Awake() {
        // An empty handler keeps IsPausedChanged non-null for the setter.
        IsPausedChanged += delegate(bool isPausedSnapshot) {
        };
        isPaused = false;
    }

    private void Start() {
        isPaused = false;
    }

    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)) {
            IsPaused = true;
        }
    }

    /// <summary>
    /// When the app resumes (paused is false), the game is paused rather than resuming straight
    /// into play.
    /// </summary>
    private void OnApplicationPause(bool paused) {
        if(!paused) {
            IsPaused = true;
        }
    }
}
