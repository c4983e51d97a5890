using UnityEngine;

/// <summary>
/// Toggles the mesh renderer every blinkInterval and, with destroyOnBlinkEnd set, destroys the
/// object once the toggle count exceeds numBlinks.
/// </summary>
public class BlinkingScript : MonoBehaviour {
	void Start () {
		// Starting at 0.5 makes the first toggle come sooner than a full interval.
		time = 0.5f;
		blinked = 0;
	}
	
	void Update () {
	time += Time.deltaTime;
		if(time > blinkInterval) {
			gameObject.GetComponent<MeshRenderer>().enabled
				= !gameObject.GetComponent<MeshRenderer>().enabled;
			++blinked;
			if(destroyOnBlinkEnd && blinked > numBlinks) {
				Destroy(gameObject);
			}
			time = 0;
		}
	}
	
	public float blinkInterval = 0.5f;
	private float time;
	public int numBlinks = 3;
	private int blinked;
	public bool destroyOnBlinkEnd = true;
}
