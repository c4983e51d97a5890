/*
 * Loads the scene named nextScene once delay seconds have passed since Start.
 */
using System;
using UnityEngine;

public sealed class EnterSceneDelay : MonoBehaviour
{
	public String nextScene;
	public float delay = 5f;
	
	private float time;


	private void Start()
	{
		time = 0;
	}

	private void Update()
	{
		time += Time.deltaTime;
		if (time >= delay)
			Application.LoadLevel(nextScene);
	}
}
