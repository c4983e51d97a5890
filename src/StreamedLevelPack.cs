/*
 * Serializable data holding a pack name and its level entries.
 */
using UnityEngine;

[System.Serializable]
public sealed class StreamedLevelPack {
	public string name;
	public StreamedLevelInfo[] levels;
}
