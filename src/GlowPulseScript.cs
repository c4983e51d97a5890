/*
 * Feeds pulse settings to the renderer's material: two colours, an angular frequency and a phase
 * offset. The colour properties send changes at once. Period and offset are sent only in Start, so
 * editing them later has no effect.
 */
using UnityEngine;

public sealed class GlowPulseScript : MonoBehaviour {
	public float offset = 0;
	public Color glowColorMin = Color.black;
	public Color glowColorMax = Color.white;
	public float period = 3;

	public Color GlowColorMin {
		get {
			return glowColorMin;
		}
		set {
			if (glowColorMin != value) {
				glowColorMin = value;
				updateGlowColorMin ();
			}
		}
	}

	public Color GlowColorMax {
		get {
			return glowColorMax;
		}
		set {
			if (glowColorMax != value) {
				glowColorMax = value;
				updateGlowColorMax ();
			}
		}
	}

	void Start () {
		updateGlowColorMin ();
		updateGlowColorMax ();
		updatePeriod ();
		updateOffset ();
	}

	void updateGlowColorMin () {
		renderer.material.SetColor("_GlowColorMin", glowColorMin);
	}

	void updateGlowColorMax () {
		renderer.material.SetColor("_GlowColorMax", glowColorMax);
	}

	void updatePeriod () {
		// The shader receives 2π/period; for example, a period of 3 gives about 2.094. A period of
		// 0 gives float infinity rather than an exception.
		renderer.material.SetFloat("_TwoPiOverPeriod", 2 * Mathf.PI / period);
	}

	void updateOffset () {
		renderer.material.SetFloat("_Offset", offset);
	}
}
