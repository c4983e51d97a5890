/*
 * Jitters the object's local position around the point captured in Start. Shake with a duration
 * gives a shake whose size falls linearly to zero, then snaps back. Shake without a duration
 * shakes at full size until a timed call switches back to decaying mode. Nothing moves while the
 * pause controller, if one exists, reports paused.
 */
using UnityEngine;

public sealed class ShakeScript : MonoBehaviour
{
	private PauseControllerScript pauseController;

    private float time = 0.0f;
    private float duration = 0.0f;
    private Vector3 maxAmount;

	private Vector3 start;

	private bool decay;

    private void Start()
    {
    	GameObject pauseControllerObj = GameObject.Find("PauseController");
    	if (pauseControllerObj != null)
    	{
			pauseController = pauseControllerObj.GetComponent<PauseControllerScript>();
    	}

        time = 0.0f;
		duration = 0.0f;
		decay = true;
        // The rest position is captured once; any other change to localPosition is overwritten
        // while shaking.
        start = transform.localPosition;
    }

    private void Update()
    {
    	if (pauseController != null && pauseController.IsPaused == true)
    	{
    		return;
    	}

		if (decay == true)
		{
	        if (time > 0.0f)
	        {
	            time -= Time.deltaTime;

	            // Size scales with the remaining share of the duration: with duration 0.5 and time
	            // 0.25, the shake is half of maxAmount.
	            float amount = time / duration;

	            transform.localPosition = start + Vector3.Scale(Random.insideUnitSphere, maxAmount * amount);

	            if (time <= 0.0f)
	            {	                
	                // On the last frame the object is put back exactly at rest.
	                transform.localPosition = start;
	            }
	        }
	    }
	    else
	    {
	    	transform.localPosition = start + Vector3.Scale(Random.insideUnitSphere, maxAmount);
	    }
    }

    public void Shake(Vector3 maxAmount)
    {
        this.maxAmount = maxAmount;
		// Turns off decay, so Update shakes at full maxAmount every frame.
		decay = false;
    }

    public void Shake(Vector3 maxAmount, float duration)
    {
        // A shorter shake arriving during a longer one keeps the longer timer and only replaces
        // the size.
        if (duration > time)
        {
            time = duration;
            this.duration = duration;
        }

        this.maxAmount = maxAmount;
		decay = true;
    }
}
