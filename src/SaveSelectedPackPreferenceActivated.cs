/*
 * When this object's button is activated, stores packPath under the PackPath key through the
 * PlayerPrefsManager. The manager is looked up once in Start, so it must exist by then.
 */
using UnityEngine;

public class SaveSelectedPackPreferenceActivated : MonoBehaviour
{
    public string packPath;

	// Use this for initialization
	void Start ()
    {
        PlayerPrefsManager playerPrefsManager = GameObject.Find("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();

        MeshButtonScript button = gameObject.GetComponent<MeshButtonScript>();
        button.Activated += delegate()
        {
            playerPrefsManager.SetString("PackPath", packPath);
        };
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
