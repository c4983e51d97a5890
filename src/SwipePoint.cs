/*
 * A MonoBehaviour whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class SwipePoint : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	}
}
