/*
 * Cycles the WarpScript on this object: after openedTime seconds Open it closes, and after
 * closedTime seconds Closed it opens again. The timer advances only in those two states, so any
 * other state leaves it unchanged.
 */
using UnityEngine;

public sealed class TVLogo : MonoBehaviour
{
    private WarpScript warp;
    private float timer;
    public float openedTime;
    public float closedTime;
  
    public TVLogo()
    {
        openedTime = 1f;
        closedTime = 5f;
    }

	// Use this for initialization
	private void Awake()
    {
        warp = GetComponent<WarpScript>();
	}

    private void Start()
    {
        timer = 0;
    }
	
	// Update is called once per frame
	private void Update()
    {
	    switch (warp.State)
	    {
	        case WarpScript.WarpState.Open:
	            timer += Time.deltaTime;
	            if (timer >= openedTime)
	            {
	                // Resetting before the switch starts the next phase's count at zero, so any
	                // overshoot past the limit is dropped.
	                timer = 0;
	                warp.Close();
	            }
	            break;
            case WarpScript.WarpState.Closed:
	            timer += Time.deltaTime;
	            if (timer >= closedTime)
	            {
	                timer = 0;
	                warp.Open();
	            }
	            break;
	    }
	}
}
