/*
 * Loads the scene named by the scene field when this object's button is activated.
 */
using UnityEngine;

public sealed class EnterSceneActivated : MonoBehaviour {

	public string scene;

	void Awake () {
		var script = gameObject.GetComponent<MeshButtonScript>();
		script.Activated += () => 
		{
			Application.LoadLevel(scene);
		};
	}
}
