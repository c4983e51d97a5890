/*
 * Walks a GameObject's hierarchy depth-first. GetChildren lists every descendant, each child
 * followed by its own descendants. FindInChildren returns the first name match in that order, or
 * null if there is none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class GameObjectExtensions {

	public static IList<GameObject> GetChildren (this GameObject from) {
		IList<GameObject> children = new List<GameObject>();
		
		for (int i = 0; i < from.transform.childCount; i++) {
			GameObject child = from.transform.GetChild(i).gameObject;
			children.Add(child);
			// Example: a root with children B (which has child C) and D yields B, C, D. The root
			// itself is never included.
			foreach (GameObject grandChild in child.GetChildren()) {
				children.Add(grandChild);
			}
		}
		
		return children;
	}

	public static GameObject FindInChildren (this GameObject from, string name) {
		foreach (GameObject go in from.GetChildren()) {
			if (go.name == name) {
				return go;
			}
		}
		
		return null;
	}

}
