/*
 * Plays each listed video full screen in order, skippable by input, pausing 0.2 seconds between
 * them, then loads nextScene; an empty list loads it at once.
 */
using System.Collections;
using UnityEngine;

public sealed class SplashVideo : MonoBehaviour
{
  public string nextScene;
  public string[] videoPaths;

  private IEnumerator Start()
  {
    foreach (var videoPath in videoPaths)
    {
      Handheld.PlayFullScreenMovie(
        videoPath,
        Color.black,
        FullScreenMovieControlMode.CancelOnInput,
        FullScreenMovieScalingMode.AspectFill);
      yield return new WaitForSeconds(0.2f);
    }

    Application.LoadLevel(nextScene);
  }
}
