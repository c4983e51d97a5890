using UnityEngine;

/// <summary>
/// Types text forward a letter per interval after Play, or erases it backward after ReversePlay.
/// </summary>
public class TextTyperScript : MonoBehaviour {
	public string text = "Impossible";
	public float letterInterval = 0.2f;
	
	private float time;
	private int letterPos;
	private bool playing;
	private bool reverse;
	
	private TextMesh textMesh;
	
	void Awake() {
		textMesh = gameObject.GetComponent<TextMesh>();
	}

	// Use this for initialization
	void Start () {
		letterPos = 0;
		time = 0;
		playing = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (playing) {
			time += Time.deltaTime;
			
			// Resetting time to zero drops any overshoot, so at most one letter changes per frame.
			if (time >= letterInterval) {
				++letterPos;
				time = 0;
				
				textMesh.text = text.Substring(0, letterPos);
				
				if (letterPos >= text.Length) {
					playing = false;
				}
			}
		} else if (reverse) {
			time += Time.deltaTime;
			
			if (time >= letterInterval) {
				--letterPos;
				time = 0;
				
				textMesh.text = text.Substring(0, letterPos);
				
				if (letterPos <= 0) {
					reverse = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Reset clears playing, so playing must be set after it.
	/// </summary>
	public void Play(string text) {
		this.text = text;
		
		Reset();
		
		time = 0;
		playing = true;
	}
	
	public void Reset() {
		textMesh.text = string.Empty;
		letterPos = 0;
		playing = false;
		reverse = false;
	}
	
	public void ReversePlay() {
		// Empty text has nothing to erase.
		reverse = text.Length > 0;
		// The first reverse step then shows Length minus one letters.
		letterPos = text.Length;	
	}
}
