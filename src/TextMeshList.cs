using UnityEngine;

/// <summary>
/// Appends each line plus a newline to whatever text the mesh already holds.
/// </summary>
public class TextMeshList : MonoBehaviour {
	public string[] lines;

	// Use this for initialization
	void Start () {
		TextMesh tmesh = gameObject.GetComponent<TextMesh>();
		
		// Does nothing when there is no TextMesh on this object.
		if(tmesh){
			foreach(string line in lines){
				tmesh.text += line;
				tmesh.text +="\n";
			}
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
