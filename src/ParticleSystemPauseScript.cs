/*
 * Pauses this object's particle system while the game is paused. On unpause, it calls Play only if
 * the system is paused, so a stopped system is not restarted. The state is applied both on
 * IsPausedChanged and in every Update, so a system started while the game is paused is paused
 * again on the next frame.
 */
using UnityEngine;

public sealed class ParticleSystemPauseScript : MonoBehaviour {
    private PauseControllerScript pauseController;

    private void Awake() {
        var pauseControllerObject = GameObject.Find("PauseController");
        if(pauseControllerObject != null) {
            pauseController = pauseControllerObject.GetComponent<PauseControllerScript>();
            if(pauseController != null) {
                pauseController.IsPausedChanged += updateIsPaused;
            }
        }
    }

    private void Update() {
        if(pauseController != null) {
            updateIsPaused(pauseController.IsPaused);
        }
    }

    private void OnDestroy() {
        if(pauseController != null) {
            pauseController.IsPausedChanged -= updateIsPaused;
        }
    }

    private void updateIsPaused(bool isPaused) {
        // Does nothing when the object has no particle system.
        if(particleSystem != null) {
            if(isPaused) {
                particleSystem.Pause();
            } else if(particleSystem.isPaused) {
                particleSystem.Play();
            }
        }
    }
}
