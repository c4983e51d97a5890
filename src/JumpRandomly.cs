/*
 * Every Interval seconds, moves the object to a random point inside Area while keeping its z.
 */
using UnityEngine;

public sealed class JumpRandomly : MonoBehaviour {
	public float Interval = 1;
	public Rect Area;

	float time;
	
	void Start () {
		time = 0;
	}
	
	void Update () {
		time += Time.deltaTime;
		// A long frame can cause several jumps. With Interval 1 and 2.5 s accumulated, it jumps
		// twice and keeps 0.5. Interval must be positive for the loop to end.
		while (time > Interval) {
			transform.localPosition = new Vector3(Random.Range(Area.xMin, Area.xMax), Random.Range(Area.yMin, Area.yMax), transform.localPosition.z);
			time -= Interval;
		}
	}
}
