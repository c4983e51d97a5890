/*
 * Loads the scene named by scene as soon as this object's button is activated, with no transition.
 */
using UnityEngine;

public class ChangeSceneInstantButton : MonoBehaviour {
	public string scene = "StreamedLevelPackScene";
	
	void Awake () {
		var script = gameObject.GetComponent<MeshButtonScript>();
		script.Activated += () => 
		{
			Application.LoadLevel(scene);
		};
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
