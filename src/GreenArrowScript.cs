/*
 * Hides this mesh, waits 0.1 seconds, then parents the object to the scroll bar's last element 28
 * units along its local x axis, and shows it again.
 */
using UnityEngine;
using System.Collections;

public sealed class GreenArrowScript : MonoBehaviour
{
    private IEnumerator Start()
    {
		gameObject.GetComponent<MeshRenderer>().enabled = false;
		yield return new WaitForSeconds(0.1f);

        ScrollBarScript scrollBar = GameObject.Find("ScrollBar").GetComponent<ScrollBarScript>();
		var elements = scrollBar.Elements;
        GameObject lastElement = elements[elements.Count - 1];
        gameObject.transform.parent = lastElement.transform;
		gameObject.transform.localPosition = Vector3.right * 28;

		gameObject.GetComponent<MeshRenderer>().enabled = true;
	}
}
