/*
 * Loads LevelPackScene directly when this object's button is activated.
 */
using UnityEngine;

public sealed class EnterMenuActivatedScript : MonoBehaviour {
	void Awake () {
		gameObject.GetComponent<MeshButtonScript>().Activated += () => {
			Application.LoadLevel("LevelPackScene");
		};
	}
}
