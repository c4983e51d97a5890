/*
 * Counts time from Start and, once Delay seconds pass, closes the WarpScript on the same object
 * and disables itself so Close runs only once. The timer does not stop for pause.
 */
using UnityEngine;

public sealed class WarpCloseDelay : MonoBehaviour
{
	public float Delay = 3.0f;

    private float time;

	#region MonoBehaviour
	
	private void Start()
	{		
		time = 0.0f;
	}
	
	private void Update()
	{
		time += Time.deltaTime;

		// With Delay 3 at about 60 frames per second, the close happens on roughly the 180th
		// frame.
		if (time >= Delay)
		{
			GetComponent<WarpScript>().Close();
			enabled = false;
		}
	}
	
	#endregion
}
