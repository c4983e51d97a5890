/*
 * Each unpaused frame sets a uniform scale of MinScale plus Util.Sinusoid(time, Period) times the
 * range; a sinusoid value of 0.5 with defaults 1 and 2 gives 1.5. Time stops while PauseController
 * reports paused, so the pulse resumes from the same phase, and without that object it never
 * pauses.
 */
using UnityEngine;

public sealed class SizePulse : MonoBehaviour
{
  private PauseControllerScript pauseController;
  private float time;
  private float scale;

  public float MinScale = 1f;
  public float MaxScale = 2f;
  public float Period = 1f;

  public float Scale
  {
    get
    {
      return this.scale;
    }
  }

  private void Start()
  {
    time = 0f;
    scale = 1f;
    var pauseControllerGameObject = GameObject.Find("PauseController");
    if (pauseControllerGameObject != null)
    {
      pauseController = pauseControllerGameObject.GetComponent<PauseControllerScript>();
    }
  }

  private void Update()
  {
    if (pauseController != null && pauseController.IsPaused)
    {
      return;
    }

    time += Time.deltaTime;

    scale = MinScale + Util.Sinusoid(time, Period) * (MaxScale - MinScale);
    transform.localScale = Vector3.one * scale;
  }
}
