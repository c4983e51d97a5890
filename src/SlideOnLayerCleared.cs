/*
 * When the Game object's GameScript raises LevelCompleted, activates or deactivates this object's
 * SliderScript according to the activate flag; without a Game object the component disables
 * itself.
 */
using UnityEngine;

public class SlideOnLayerCleared : MonoBehaviour
{
  private bool activate;

  private void Start()
  {
    var game = GameObject.Find("Game");

    // Disable script if it is used in menu.
    if (game == null)
    {
      this.enabled = false;
      return;
    }

    game.GetComponent<GameScript>().LevelCompleted += () =>
        {
          if (activate)
          {
            base.gameObject.GetComponent<SliderScript>().Activate();
          }
          else
          {
            base.gameObject.GetComponent<SliderScript>().Deactivate();
          }
        };
  }

  private void Update()
  {
  }
}
