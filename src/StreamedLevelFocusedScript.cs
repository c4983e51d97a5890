/*
 * Listens to the menu scroll bar's focus event and puts the focused element's LevelPortal level
 * into the persistent MenuSettings object, so the selection outlives the scene. It subscribes in
 * Start and unsubscribes in OnDestroy, where the Menu object is checked first because Find returns
 * null once it is gone.
 */
using UnityEngine;

public class StreamedLevelFocusedScript : MonoBehaviour
{
    public GameObject focus;

	// Use this for initialization
	void Start ()
    {
        ScrollBarScript scrollBar = GameObject.Find("Menu").FindInChildren("ScrollBar").GetComponent<ScrollBarScript>();
        scrollBar.OnFocused += new ScrollBarScript.DelegateOnFocused(Focus);
	}

    void OnDestroy()
    {
        GameObject menu = GameObject.Find("Menu");
        if (menu != null)
        {
            ScrollBarScript scrollBar = menu.FindInChildren("ScrollBar").GetComponent<ScrollBarScript>();
            // A new delegate for the same target and method compares equal, so this removes the
            // handler added in Start.
            scrollBar.OnFocused -= new ScrollBarScript.DelegateOnFocused(Focus);
        }
    }

    private void Focus(GameObject element)
    {
        print("Focus changed");
        focus = element;

        // Each focused element must carry a LevelPortal; an element without one fails here.
        LevelInfo levelInfo = element.GetComponent<LevelPortal>().levelInfo;
        MenuSettingsScript menuSettings = GameObject.Find("MenuSettings").GetComponent<MenuSettingsScript>();
        menuSettings.LevelInfo = levelInfo;
    }

	// Update is called once per frame
	void Update ()
    {
	    
	}
}
