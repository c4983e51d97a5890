using UnityEngine;

/// <summary>
/// Lights up once the count of imperfect gates reaches this indicator's strike number.
/// </summary>
public class StrikesIndicatorScript : MonoBehaviour
{
	public int strike = 1;
	
	private void Start()
	{
		GameObject.Find ("MultiplierTracker").GetComponent<MultiplierTrackerScript> ().TotalImperfectGatesChanged += delegate(int imperfectGates)
		{
			if(imperfectGates >= strike) 
			{
				// Slot 1 of the renderer's materials is the lit look and slot 0 the unlit one.
				gameObject.renderer.material = gameObject.renderer.materials[1];
			}
			else
			{
				gameObject.renderer.material = gameObject.renderer.materials[0];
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
