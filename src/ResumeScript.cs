/*
 * Runs a countdown before unpausing. Resume hides the pause menu and shows "!". After that, every
 * timePerCount seconds the text steps to 3, 2 and 1 with a sound, and the next step plays the
 * completion sound, hides the text and unpauses through the pause controller. Each step begins
 * with the text scale easing from a stretched scale back to normal over warpTime. Stop cancels the
 * countdown and shows the menu again.
 */
using UnityEngine;

public sealed class ResumeScript : MonoBehaviour
{
    public GameObject pauseMenu;

    public float timePerCount = 1f;
    public Vector3 warpScalar = new Vector3(8, 0, 1);
    public float warpTime = 0.1f;

    public AudioClip stageAudioClip;
    public AudioClip completeAudioClip;

    private PauseControllerScript pauseController;

    private float time;
    private int stage;
    private bool isPlaying;

    private Vector3 baseScale;
    private Vector3 warpScale;

    private void Start()
    {
        pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
        time = 0f;
        stage = 0;
        isPlaying = false;
        gameObject.GetComponent<TextMesh>().renderer.enabled = false;
        baseScale = transform.localScale;
        // Multiplies component by component: with the default (8, 0, 1), the text starts eight
        // times wider and flat in height.
        warpScale = Vector3.Scale(baseScale, warpScalar);
        transform.localScale = warpScale;
    }

    private void Update()
    {
        if (isPlaying)
        {
            time += Time.deltaTime;

            if (time < warpTime)
            {
                // Because time is reset at each step, this warp-in replays for every number shown.
                transform.localScale = Vector3.Lerp(warpScale, baseScale, time / warpTime);
            }
            else
            {
                transform.localScale = baseScale;
            }

            // With timePerCount 1, "3" appears after 1 s, "2" after 2 s and "1" after 3 s, and the
            // game unpauses after 4 s.
            if (time > timePerCount)
            {
                time = 0f;

                stage++;
                switch (stage)
                {
                    case 1:
                        gameObject.GetComponent<TextMesh>().text = "3";
                        audio.PlayOneShot(stageAudioClip);
                        break;
                    case 2:
                        gameObject.GetComponent<TextMesh>().text = "2";
                        audio.PlayOneShot(stageAudioClip);
                        break;
                    case 3:
                        gameObject.GetComponent<TextMesh>().text = "1";
                        audio.PlayOneShot(stageAudioClip);
                        break;
                    case 4:
                        audio.PlayOneShot(completeAudioClip);
                        time = 0f;
                        stage = 0;
                        isPlaying = false;
                        gameObject.GetComponent<TextMesh>().renderer.enabled = false;
                        pauseController.IsPaused = false;
                        break;
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Stop();
            }
        }
    }

    /// <summary>
    /// Any application pause or resume notification during the countdown cancels it, so the game
    /// stays paused with its menu showing.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (isPlaying)
        {
            Stop();
        }
    }

    public void Resume()
    {
        isPlaying = true;
        time = 0f;
        stage = 0;
        pauseMenu.SetActive(false);
        gameObject.GetComponent<TextMesh>().renderer.enabled = true;
        gameObject.GetComponent<TextMesh>().text = "!";
    }

    public void Stop()
    {
        isPlaying = false;
        time = 0f;
        stage = 0;
        pauseMenu.SetActive(true);
        gameObject.GetComponent<TextMesh>().renderer.enabled = false;
    }
}
