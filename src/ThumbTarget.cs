/*
 * Reports through IsHeld whether any moving or resting touch lies over the mesh's bounds, as seen
 * from the camera named Camera. Update recomputes it every frame except while paused, when the
 * last value is kept.
 */
using UnityEngine;

public sealed class ThumbTarget : MonoBehaviour
{
	public MeshRenderer meshRenderer;
	public TextMesh text;
	
	private Camera activeCamera;
	private bool isHeld;
	
	public bool IsHeld
	{
		get {return isHeld;}
	}
	
	private void Awake()
	{
		activeCamera = GameObject.Find("Camera").camera;
	}

	private void Start ()
	{
		isHeld = false;
	}
	
	private void Update()
	{
		if(Services.PauseControllerScript.IsPaused)
		{
			return;
		}
		
		isHeld = false;
		
		foreach(var touch in Input.touches)
		{
	        if(touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
	        {
		        if(meshRenderer.bounds.IntersectRay(activeCamera.ScreenPointToRay(touch.position)))
			    {
	            	isHeld = true;
				    break;
				}
			}
	    }
	}
}
