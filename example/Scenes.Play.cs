using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The GameScene's pause controls: the pause button, the pause menu with its resume, retry and
	/// exit buttons, and the resume countdown text.
	/// </summary>
	static void PauseHud(GameObject hud)
	{
		// In the top-left corner, where the Tap scheme has no control area.
		Button("PauseButton", hud, new Vector3(-8, 4.5f, 0)).AddComponent<PauseActivatedScript>();
		GameObject menu = Obj("PauseMenu", hud);
		menu.AddComponent<PauseMenuScript>();
		GameObject countdown = Obj("ResumeText", hud);
		countdown.AddComponent<MeshRenderer>();
		countdown.AddComponent<TextMesh>();
		countdown.AddComponent<AudioSource>().playOnAwake = false;
		var resume = countdown.AddComponent<ResumeScript>();
		resume.pauseMenu = menu;
		resume.stageAudioClip = Clip("CountdownStage", 0.2f);
		resume.completeAudioClip = Clip("CountdownComplete", 0.5f);
		Button("ResumeButton", menu, new Vector3(0, 2, 0)).AddComponent<ResumeActivatedScript>().resume = countdown;
		Button("RetryButton", menu, new Vector3(0, 0, 0)).AddComponent<RetryActivatedScript>();
		Button("ExitButton", menu, new Vector3(0, -2, 0)).AddComponent<ExitActivatedScript>();
	}

	static GameObject Button(string name, GameObject parent, Vector3 position)
	{
		GameObject button = Obj(name, parent);
		button.transform.localPosition = position;
		button.AddComponent<MeshRenderer>();
		button.AddComponent<MeshButtonScript>();
		return button;
	}

	/// <summary>
	/// Game over mode in the loaded level: the GameOverScript and the retry button it slides in
	/// on the first collision.
	/// </summary>
	public static GameOverScript GameOverMode()
	{
		GameOverScript gameOver = null;
		Engine.Build(() =>
		{
			GameObject retry = Button("GameOverRetryButton", null, new Vector3(0, -8, 0));
			retry.AddComponent<RetryActivatedScript>();
			var slider = retry.AddComponent<SliderScript>();
			slider.startOnAwake = false;
			slider.optionalTarget = new Vector3(0, 6, 0);
			gameOver = Obj("GameOver").AddComponent<GameOverScript>();
			gameOver.retryButton = retry;
		});
		return gameOver;
	}
}
