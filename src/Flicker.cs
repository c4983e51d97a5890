/*
 * Blinks the MeshRenderer: on for onTime seconds, then off for offTime, repeating. The while loop
 * carries leftover time, so a long frame can toggle more than once without drift. With
 * respectPause, nothing changes while the PauseController reports a pause.
 */
using UnityEngine;

public sealed class Flicker : MonoBehaviour
{
	public float onTime = 1f;
	public float offTime = 0.1f;

	public bool respectPause;

	private bool isOn;
	private float time;

	private MeshRenderer meshRenderer;
	private PauseControllerScript pauseController;

	
	private void Awake()
	{
        meshRenderer = this.GetComponent<MeshRenderer>();
	}

	private void Start()
	{
		isOn = true;
		time = onTime;
		if (respectPause)
			pauseController = GameObject.Find("PauseController").GetComponent<PauseControllerScript>();
	}

	private void Update()
	{
		if (respectPause && pauseController.IsPaused)
			return;
		
		time -= Time.deltaTime;
		while (time <= 0)
		{
			if (isOn)
			{
				isOn = false;
                meshRenderer.enabled = false;
				time += offTime;
			}
			else
			{
				isOn = true;
                meshRenderer.enabled = true;
				time += onTime;
			}
		}
	}
}
