using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part that the scenes would play: each scene the game passes through is built here
/// as the objects its scripts find by name, with the components and inspector values they read.
/// A scene is a static method named after it; other files add theirs to this partial class.
/// </summary>
public static partial class Scenes
{
	public static readonly string Root = FindRoot();

	static string FindRoot()
	{
		for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			if (Directory.Exists(Path.Combine(dir.FullName, "src", "Levels"))) return dir.FullName;
		throw new DirectoryNotFoundException("src/Levels");
	}

	/// <summary>Sets the engine and the plugins back and registers the scene loader.</summary>
	public static void Reset()
	{
		Engine.Reset();
		PlayGameServices.Reset(); GameCircleSocial.Reset(); FacebookCombo.Reset(); TwitterCombo.Reset(); UniRate.Reset();
		Engine.SceneLoader = Load;
		placeholder = null;
	}

	public static void Load(string scene)
	{
		MethodInfo build = typeof(Scenes).GetMethod(scene, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (build == null) Debug.Log("Scene " + scene + " holds no objects here");
		else build.Invoke(null, null);
	}

	/// <summary>Loads a scene and runs the frame that builds it.</summary>
	public static void Open(string scene)
	{
		Application.LoadLevel(scene);
		Engine.Frame();
	}

	// ---- building blocks

	public static GameObject Obj(string name, GameObject parent = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParentLocal(parent.transform);
		return go;
	}

	/// <summary>An object held by an inspector field as a prefab: not in the scene until copied.</summary>
	public static GameObject Prefab(string name, GameObject parent = null)
	{
		GameObject go = Engine.Prefab(name);
		if (parent != null) go.transform.SetParentLocal(parent.transform);
		return go;
	}

	/// <summary>An object the scene holds that a script keeps across loads: built once.</summary>
	static bool Kept(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static TextAsset Asset(string path)
	{
		return TextAsset.FromFile(Path.Combine(Root, path));
	}

	public static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false, false);
	}

	public static Material Material(string name)
	{
		return new Material((Shader)null) { name = name };
	}

	// ---- the placeholder level

	static LevelInfo placeholder;
	public static LevelInfo PlaceholderLevel
	{
		get
		{
			if (placeholder == null)
			{
				placeholder = new LevelInfo(
					new[] { Asset("src/Levels/Placeholder1.txt"), Asset("src/Levels/Placeholder2.txt") },
					"placeholder", "Placeholder", "Placeholder Artist", "placeholder", 0, "", "placeholder-done", 100);
				// The last gate of each layer is at 24 s.
				placeholder.song = Clip("Placeholder", 26f);
				placeholder.googlePlayleaderboardId = "placeholder-board";
				placeholder.gameCenterLeaderboardId = "placeholder.board";
				placeholder.amazonLeaderboardId = "placeholder_board";
			}
			return placeholder;
		}
	}
}
