/*
 * When this object's button is activated, logs url and opens it with Application.OpenURL; a null
 * or empty url is skipped.
 */
using UnityEngine;

public sealed class OpenUrlActivated : MonoBehaviour
{
    public string url = string.Empty;

	// Use this for initialization
	void Start ()
    {       
        MeshButtonScript button = GetComponent<MeshButtonScript>();
        button.Activated += delegate
        {
            if (url != null && url != string.Empty)
            {
                print(url);
                Application.OpenURL(url);
            }
        };
	}
}
