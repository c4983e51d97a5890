/*
 * Wires this mesh button to the scene's pause controller: activating it pauses the game, and the
 * button is disabled while paused and re-enabled on unpause.
 */
using UnityEngine;

public sealed class PauseActivatedScript : MonoBehaviour
{
    private void Awake()
    {
        PauseControllerScript pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        MeshButtonScript meshButton = gameObject.GetComponent<MeshButtonScript>();
        pauseController.IsPausedChanged += (isPausedSnapshot) =>
        {
            meshButton.enabled = !isPausedSnapshot;
        };
        meshButton.Activated += () =>
        {
            pauseController.IsPaused = true;
        };
    }
}
