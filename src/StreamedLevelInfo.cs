/*
 * Level info for a level loaded at runtime from files. It holds the paths of its mp3, layer files
 * and preview, plus the loaded song clip and one memory stream per layer, and it marks itself as
 * InfoType.Streamed through the base constructor.
 */
using System.IO;

using UnityEngine;

/// <summary>
/// Serializable, so Unity can serialize its public fields.
/// </summary>
[System.Serializable]
public sealed class StreamedLevelInfo : LevelInfo
{
	// Paths.

	public string mp3path;
	public string[] layerPaths;
	public string previewPath;

	// File contents.

	public AudioClip StreamedSong;
	public MemoryStream[] StreamedLayers;

	public StreamedLevelInfo() : base(InfoType.Streamed)
	{
		
	}
}
