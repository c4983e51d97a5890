/*
 * Attaches a LevelInfo, an audio clip and a logo texture to a scene object.
 */
using UnityEngine;

public sealed class LevelInfoScript : MonoBehaviour {
	public LevelInfo Info;
	public AudioClip audioClip;
	public Texture logo;
}
