/*
 * Component holding a StreamedLevelPack set in the inspector, for other scripts to read.
 */
using UnityEngine;

public class LevelStreamedPackProvider : MonoBehaviour {
	public StreamedLevelPack levelPack;
}
