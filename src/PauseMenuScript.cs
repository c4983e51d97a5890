/*
 * Shows this menu object only while the game is paused. Start subscribes to the pause controller's
 * change event and then hides the object, and OnDestroy unsubscribes.
 */
using UnityEngine;

public sealed class PauseMenuScript : MonoBehaviour
{
    private PauseControllerScript pauseControllerScript;

    private void Start()
    {
        pauseControllerScript = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        pauseControllerScript.IsPausedChanged += updateIsPaused;
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        pauseControllerScript.IsPausedChanged -= updateIsPaused;
    }

    private void updateIsPaused(bool isPaused)
    {
        gameObject.SetActive(isPaused);
    }
}
