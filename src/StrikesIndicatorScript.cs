using UnityEngine;

/// <summary>
/// Lights up once the count of imperfect gates reaches this indicator's strike number.
/// </summary>
public class StrikesIndicatorScript : MonoBehaviour
{
	public int strike = 1;
	
	private void Start()
	{
		// Slot 1 of the renderer's materials is the lit look and slot 0 the unlit one; both are kept
		// here, since setting the material replaces slot 0.
		Material unlit = gameObject.renderer.materials[0];
		Material lit = gameObject.renderer.materials[1];
		GameObject.Find ("MultiplierTracker").GetComponent<MultiplierTrackerScript> ().TotalImperfectGatesChanged += delegate(int imperfectGates)
		{
			if(imperfectGates >= strike) 
			{
				gameObject.renderer.material = lit;
			}
			else
			{
				gameObject.renderer.material = unlit;
			}
		};
	}
	
	private void Awake() 
	{
	}
	
	private void Update() 
	{
	}
}
