/*
 * Component holding a LevelPack set in the inspector, for other scripts to read.
 */
using UnityEngine;

public sealed class LevelPackProvider : MonoBehaviour {
	public LevelPack levelPack;
}
