using UnityEngine;

/// <summary>
/// Applies color to this object's material at start.
/// </summary>
public sealed class MeshColorScript : MonoBehaviour
{
    public Color color = Color.white;
    	// Use this for initialization
	void Start () {
        renderer.material.color = color;
	}
}
