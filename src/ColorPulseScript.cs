/*
 * Feeds pulse parameters to this renderer's material shader: the min and max colors, 2π divided by
 * the period, and a phase offset.
 */
using UnityEngine;

public sealed class ColorPulseScript : MonoBehaviour {
  public float offset = 0f;
  public Color colorMin = Color.black;
  public Color colorMax = Color.white;
  public float period = 3f;

  /// <summary>
  /// The setters push to the material only when the color actually changes; period and offset are
  /// sent once in Start, so later changes to those fields have no effect.
  /// </summary>
  public Color ColorMin { get { return colorMin; }
    set {
      if (colorMin != value) {
        colorMin = value;
        updateColorMin();
      }
    }
  }

  public Color ColorMax { get { return colorMax; }
    set {
      if (colorMax != value) {
        colorMax = value;
        updateColorMax();
      }
    }
  }

  void Start() {
    updateColorMin();
    updateColorMax();
    updatePulse();
    updateOffset();
  }

  void updateColorMin() {
    renderer.material.SetColor("_ColorMin", colorMin);
  }

  void updateColorMax() {
    renderer.material.SetColor("_ColorMax", colorMax);
  }

  void updatePulse() {
    // A period of 3 sends about 2.094.
    renderer.material.SetFloat("_TwoPiOverPeriod", (Mathf.PI*2f)/period);
  }

  void updateOffset() {
    renderer.material.SetFloat("_Offset", offset);
  }
}
