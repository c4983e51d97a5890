/*
 * Whenever the scroll bar focuses an element, copies that element's PackInfo path into the
 * SaveSelectedPackPreferenceActivated under the OpenButton's ButtonBox.
 */
using UnityEngine;

public class PackFocusedScript : MonoBehaviour
{
    public GameObject scrollBar;
    
	private void Start()
	{
	   var scrollBarScript = scrollBar.GetComponent<ScrollBarScript>();
		scrollBarScript.OnFocused += Focus;
	}

	private void OnDestroy()
	{
	   var scrollBarScript = scrollBar.GetComponent<ScrollBarScript>();
		scrollBarScript.OnFocused -= Focus;
	}
    
	/// <summary>
	/// The focused element must carry a PackInfo.
	/// </summary>
	private void Focus(GameObject element)
	{
		var openButton = GameObject.Find("OpenButton");
		var openButtonTextButton = openButton.FindInChildren("ButtonBox");
		var saveSelectedPackPreferenceActivated = openButtonTextButton.GetComponent<SaveSelectedPackPreferenceActivated>();

		saveSelectedPackPreferenceActivated.packPath = element.GetComponent<PackInfo>().path;
	}

	private void Update()
	{
	}
}
