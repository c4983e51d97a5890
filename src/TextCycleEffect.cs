/*
 * Clears the text mesh's starting text and then reveals it again one character per
 * timePerCharacter seconds.
 */
using UnityEngine;

public class TextCycleEffect : MonoBehaviour {
	private TextMesh textMesh;
	private string targetString;
	
	public float timePerCharacter = 1f;
	
	private float timeTillCharacter;
	private int character;
		
	void Awake() {
		textMesh = GetComponent<TextMesh>();
	}
	
	// Use this for initialization
	void Start () {
		targetString = textMesh.text;
		textMesh.text = string.Empty;
		
		timeTillCharacter = 0f;
		character = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (character < targetString.Length) {
			timeTillCharacter -= Time.deltaTime;
			
			// Several characters can appear in one frame. With timePerCharacter 1 and a 2.5 second
			// frame, the timer goes -2.5, -1.5, -0.5, 0.5, so three characters are shown.
			while (timeTillCharacter <= 0f) {
				if (character < targetString.Length) {
					character = character + 1;
					textMesh.text = targetString.Substring(0, character);
					timeTillCharacter += timePerCharacter;
				} else {
					break;
				}
			}
		}
	}
}
