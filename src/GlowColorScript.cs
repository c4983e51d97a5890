/*
 * Sends glowColor to the renderer material's _GlowColor property at Start, and again whenever the
 * GlowColor setter receives a different colour.
 */
using UnityEngine;

public sealed class GlowColorScript : MonoBehaviour {
	public Color glowColor = Color.white;

	public Color GlowColor {
		get {
			return glowColor;
		}
		set {
			if (glowColor != value) {
				glowColor = value;
				updateColor ();
			}
		}
	}

	void Start () {
		updateColor ();
	}

	void updateColor () {
		renderer.material.SetColor("_GlowColor", glowColor);
	}
}
