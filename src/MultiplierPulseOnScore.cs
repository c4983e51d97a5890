/*
 * Pulses this object's scale whenever the multiplier tracker reports a value other than 1. Each
 * such change restarts a 0.3 s lerp from 1 to 0, and Update sets the scale to startScale plus
 * pulseAmount times the current value, so the object jumps larger and shrinks back.
 */
using UnityEngine;

public class MultiplierPulseOnScore : MonoBehaviour
{
    private IAnimation pulseAnim;
    public float pulseAmount = 1f;
    public Vector3 startScale = new Vector3(0.6f, 0.6f, 0.6f);

    // Use this for initialization
	void Start ()
    {
        GameObject.Find("MultiplierTracker").GetComponent<MultiplierTrackerScript>().MultiplierChanged += delegate(int multiplierSnapshot)
        {
            if (multiplierSnapshot != 1)
            {
                pulseAnim.Reset();
                pulseAnim.Play();
            }
        };
        pulseAnim = LerpAnimation.Create(1f, 0f, 0.3f);
	}
	
	// Update is called once per frame
	void Update () {

        pulseAnim.Update(Time.deltaTime);
        if (pulseAnim.State == AnimationState.Playing)
        {
            // With the defaults, a Current of 0.5 gives a uniform scale of 0.6 + 1 × 0.5 = 1.1.
            transform.localScale = new Vector3(startScale.x + pulseAmount * pulseAnim.Current,
                startScale.y + pulseAmount * pulseAnim.Current,
                startScale.z + pulseAmount * pulseAnim.Current);
        }
        else if (pulseAnim.State == AnimationState.Finished)
        {
            pulseAnim.Reset();
        }
	}
}
