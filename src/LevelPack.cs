/*
 * Serializable named list of LevelInfo entries that can be edited in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public sealed class LevelPack {
	public string name;
	public LevelInfo[] levels;
}
