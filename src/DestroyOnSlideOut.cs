/*
 * Destroys this object when its slider reports that it has slid out.
 */
using UnityEngine;

public class DestroyOnSlideOut : MonoBehaviour {

	void Start () {
		SliderScript script = gameObject.GetComponent<SliderScript>();
		script.OnSlideOut += () 
			=>{
				Destroy(gameObject);
			};					

	}
	
	void Update () {
	
	}
}
