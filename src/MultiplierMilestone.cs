/*
 * Serializable settings that pair a multiplier value, default 10, with a sound, a message and a
 * color.
 */
using UnityEngine;

[System.Serializable]
public sealed class MultiplierMilestone {
	public AudioClip sound;
	public int multiplier = 10;
	public string message = string.Empty;
	public Color color = Color.white;
}
