/*
 * In Start, this asks the WarpScript on the PlayerObjects object to open after its delay; Update
 * does nothing.
 */
using System;
using UnityEngine;

using Random = System.Random;

public class WarpPlayerOnAwake : MonoBehaviour 
{
	#region MonoBehaviour
	
	private void Start()
	{
		GameObject.Find("PlayerObjects").GetComponent<WarpScript>().OpenWithDelay();
	}
	
	
    private void Update()
	{
	}
	
	#endregion
}
