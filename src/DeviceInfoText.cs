using UnityEngine;

public class DeviceInfoText : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
	}

	void Start()
	{
		// Needs a TextMesh on the same GameObject; without one GetComponent returns null and this
		// line throws.
		gameObject.GetComponent<TextMesh>().text = "Your device: " + SystemInfo.deviceModel;
	}

	// Update is called once per frame
	void Update()
	{
	}
}
