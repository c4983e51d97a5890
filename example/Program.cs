using System;
using UnityEngine;

/// <summary>
/// The start: plays the placeholder level from boot to the statistics screen, doing the engine's
/// part (scenes, frames, input) and printing what happened.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Result result = PlayPlaceholderLevel(Console.WriteLine);
		Console.WriteLine("Score: " + result.Score);
		Console.WriteLine("Layers completed: " + result.LayersCompleted);
		Console.WriteLine("Perfect: " + result.PerfectPercentage + "%");
		Console.WriteLine("Maximum multiplier: " + result.MaxMultiplier);
		Console.WriteLine("Scene: " + result.Scene);
	}

	public sealed class Result
	{
		public long Score;
		public int LayersCompleted, PerfectPercentage, MaxMultiplier;
		public string Scene;
	}

	/// <summary>
	/// Boots with the placeholder level's first layer, switches the autopilot on for the first
	/// layer, then off, so that the player crashes until three strikes end the level.
	/// </summary>
	public static Result PlayPlaceholderLevel(Action<string> print)
	{
		Scenes.Reset();
		Scenes.Open("BootScene");
		for (int i = 0; i < 60 * 10 && Application.loadedLevelName != "GameScene"; i++) Engine.Frame();
		print("Entered " + Application.loadedLevelName);

		Input.Press(KeyCode.P);
		var game = GameObject.Find("Game").GetComponent<GameScript>();
		var score = GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>();
		var multiplier = GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
		for (int i = 0; i < 60 * 60 && game.LayersCompleted < 2; i++) Engine.Frame();
		print("Autopilot played layer 1: score " + score.Score + ", multiplier " + multiplier.Multiplier + ", strikes " + multiplier.TotalImperfectGateCount);

		Input.Press(KeyCode.P);
		for (int i = 0; i < 60 * 120 && Application.loadedLevelName == "GameScene"; i++) Engine.Frame();
		for (int i = 0; i < 60 * 2; i++) Engine.Frame();

		var statistics = GameObject.Find("Statistics").GetComponent<StatisticsScript>();
		return new Result
		{
			Score = statistics.score,
			LayersCompleted = statistics.layersCompleted,
			PerfectPercentage = statistics.finalLayerPerfect,
			MaxMultiplier = statistics.maxMultiplier,
			Scene = Application.loadedLevelName,
		};
	}
}
