/*
 * Once the Game object reports LevelCompleted, this waits delay seconds and closes the WarpScript
 * on the same object one time. Without a Game object, nothing is subscribed and the warp is never
 * closed by this script.
 */
using UnityEngine;

public sealed class WarpCloseOnLevelClearedScript : MonoBehaviour
{
    public float delay;
    
    private bool warp;
    private float time;

	#region MonoBehaviour
	
	private void Awake() 
	{
		if (GameObject.Find("Game") != null)
		{
			GameObject.Find("Game").GetComponent<GameScript>().LevelCompleted += () =>
			{				
				warp = true;
			};
		}
        
        time = 0f;
        warp = false;		
	}
	
	private void Update() 
	{		
		if(warp == true)
		{			
			time += Time.deltaTime;
			
			// The comparison is strict, so the close happens on the first frame after delay
			// seconds have passed; a delay of 0 closes on the first counted frame.
			if(time > delay)
			{
				WarpScript warpScript = gameObject.GetComponent<WarpScript>();
				warpScript.Close();
				// Clearing the flag makes the close happen once per LevelCompleted.
				warp = false;
			}
		}
	}
	
	#endregion
}
