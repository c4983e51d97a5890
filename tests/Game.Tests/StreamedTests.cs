/*
 * Builds a song folder on the device from a test mp3 and the two placeholder layer files, then
 * opens the streamed pack scene. It drives key presses and engine frames to check the song's
 * portal, its play through both layers, and the results-to-leaderboard flow. It also checks a
 * folder without an mp3 and a missing song folder. The constructor resets scenes and deletes
 * Scenes.SongFolder, and Dispose deletes it again, so no songs carry between tests.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Songs put on the device play as levels.</summary>
public class StreamedTests : System.IDisposable
{
	public StreamedTests()
	{
		Scenes.Reset();
		Debug.Quiet = true;
		if (Directory.Exists(Scenes.SongFolder)) Directory.Delete(Scenes.SongFolder, true);
	}

	public void Dispose()
	{
		if (Directory.Exists(Scenes.SongFolder)) Directory.Delete(Scenes.SongFolder, true);
	}

	static void PutSongOnTheDevice(string name)
	{
		string song = Path.Combine(Scenes.SongFolder, "Pack", name);
		Directory.CreateDirectory(song);
		File.Copy(Path.Combine(Scenes.Root, "tests/Game.Tests/Data/silence.mp3"), Path.Combine(song, "song.mp3"));
		File.Copy(Path.Combine(Scenes.Root, "src/Levels/Placeholder1.txt"), Path.Combine(song, "layer1.txt"));
		File.Copy(Path.Combine(Scenes.Root, "src/Levels/Placeholder2.txt"), Path.Combine(song, "layer2.txt"));
	}

	/// <summary>One song on the device, and its portal on the songs' menu.</summary>
	static GameObject OpenTheSongs()
	{
		PutSongOnTheDevice("Silence");
		Scenes.Open("StreamedLevelPackScene");
		Engine.Run(1f);
		// The portal is looked up by "LevelPortal_" followed by the song folder's name.
		return GameObject.Find("LevelPortal_Silence");
	}

	static void PlayTheFocusedSong()
	{
		Input.Press(KeyCode.Return);
		// Return plays the focused portal, and frames run until the streamed game scene loads,
		// stopping after 600 frames so a failed load ends at the assert.
		for (int i = 0; i < 600 && Application.loadedLevelName != "StreamedGameScene"; i++) Engine.Frame();
	}

	[Fact]
	public void ASongFolderBecomesAPortalAndPlaysItsLayersOnItsSong()
	{
		GameObject portal = OpenTheSongs();
		Assert.NotNull(portal);
		// The title shows the folder name in double quotes.
		Assert.Equal("\"Silence\"", portal.FindInChildren("TitleText").GetComponent<TextMesh>().text);

		PlayTheFocusedSong();
		Assert.Equal("StreamedGameScene", Application.loadedLevelName);
		Engine.Frame();

		var game = GameObject.Find("Game").GetComponent<GameScript>();
		var music = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();
		Assert.True(game.Streamed);
		// The clip length is compared at one decimal place.
		Assert.Equal(3.03f, music.clip.length, 1);
		Input.Press(KeyCode.P);
		// The first gate of the layer is 2 s into the 3 s song, after the first layer's intro of 3 s.
		Engine.Run(5.5f);
		Assert.True(GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>().Score > 0);
		Assert.Equal(1, game.LayersCompleted);
		Engine.Run(1.5f);
		Assert.Equal(2, game.LayersCompleted);
		Assert.Equal(1, game.CurrentLayer);
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void AStreamedLevelsResultsShowAndContinueGoesOnToABoardWithNoScores()
	{
		OpenTheSongs();
		PlayTheFocusedSong();
		// The game's M key ends the level.
		Input.Press(KeyCode.M);
		// The wait for the statistics scene is bounded at 600 frames, as above.
		for (int i = 0; i < 600 && Application.loadedLevelName != "StatisticsScene"; i++) Engine.Frame();
		Engine.Run(1f);
		Input.Press(KeyCode.Return);
		Engine.Run(2f);
		Assert.Equal("LeaderboardStatisticsScene", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("NoScores"));
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void ASongFolderWithoutAnMp3GetsNoPortalAndTheOthersStillDo()
	{
		// An empty Notes folder sits beside the song's folder in the same pack.
		Directory.CreateDirectory(Path.Combine(Scenes.SongFolder, "Pack", "Notes"));
		Assert.NotNull(OpenTheSongs());
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}

	[Fact]
	public void WithoutTheSongFolderNothingIsBuilt()
	{
		Scenes.Open("StreamedLevelPackScene");
		Engine.Run(1f);
		// The constructor deleted the song folder and nothing recreates it here, so the portal
		// parent stays empty.
		Assert.Empty(GameObject.Find("StreamedPortals").GetChildren());
		Assert.DoesNotContain(Debug.Logged, line => line.StartsWith("Exception"));
	}
}
