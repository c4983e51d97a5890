using UnityEngine;

public static partial class Scenes
{
	/// <summary>The game camera, steered by CameraScript, with a look-at pull swinging left and right.</summary>
	static void CameraScene()
	{
		Obj("PauseController").AddComponent<PauseControllerScript>();
		GameObject camera = Obj("Camera");
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 10, -50);
		var steer = camera.AddComponent<CameraScript>();
		steer.initialLookAt = new Vector3(0, 0, 20);
		steer.lookAtForce = 10000f;
		steer.lookAtSlowingDistance = 10f;
		steer.lookAtTetherEnabled = false;
		Obj("LookAtSwing").AddComponent<OscillatingCameraPull>().Weight = 1f;
	}

	/// <summary>
	/// A menu scene with the persistent camera and managers, and effects that listen to the
	/// transitions, the pause and the music: pulses, slide-outs, and spectrum bars over a tone.
	/// </summary>
	static void EffectsScene()
	{
		Managers();
		Obj("PauseController").AddComponent<PauseControllerScript>();
		Obj("SizePulse").AddComponent<SizePulse>();
		var tilt = Obj("RotationPulse").AddComponent<RotationPulse>();
		tilt.MinRotation = 0f;
		tilt.MaxRotation = 30f;
		Obj("SlideOut").AddComponent<TransitionOut>().transform.position = new Vector3(3, 0, 0);
		Obj("MoveOut").AddComponent<TransitionMoveOut>().transform.position = new Vector3(3, 0, 0);

		GameObject bars = Obj("Visualizer");
		for (int i = 0; i < 4; i++) Obj("Bar" + i, bars).AddComponent<VisualizerBar>().index = i;
		var tone = Obj("Tone").AddComponent<AudioSource>();
		tone.clip = Tone("Tone500Hz", 500f, 4f);
		tone.loop = true;
	}

	/// <summary>A clip holding a sine tone at full scale.</summary>
	public static AudioClip Tone(string name, float hertz, float seconds)
	{
		AudioClip clip = Clip(name, seconds);
		var data = new float[clip.samples];
		for (int i = 0; i < data.Length; i++) data[i] = Mathf.Sin(2 * Mathf.PI * hertz * i / clip.frequency);
		clip.SetData(data, 0);
		return clip;
	}
}
