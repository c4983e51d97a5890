using UnityEngine;

public sealed class ScoreTextScript : MonoBehaviour {

	private PauseControllerScript pauseControllerScript;

	private long current;
	private long target;

	private float time;

	public float countTime = 0.6f;

	void Awake() {

		pauseControllerScript = GameObject.Find( "PauseController" ).GetComponent<PauseControllerScript>();
		
		// A new score restarts the count-up from whatever value is currently shown.
		GameObject.Find ("ScoreTracker").GetComponent<ScoreTrackerScript>().ScoreChanged += delegate(long scoreSnapshot) {
			this.target = scoreSnapshot;
			time = 0;
		};

	}

	// Use this for initialization
	void Start () {

		this.gameObject.GetComponent<TextMesh>().text = "0";

		current = 0;
		target = 0;
		time = 0;

	}

	// Update is called once per frame
	void Update () {
		
		if( pauseControllerScript.IsPaused ) {
			return;
		}

		// Once time is clamped to countTime the display stops updating until the next score change
		// resets time.
		if( time != countTime ) {
			time += Time.deltaTime;
			
			if( time > countTime ) {
				time = countTime;
			}
			
			// Lerps from the current displayed value each frame, so the approach eases out rather
			// than running linearly; the step is taken in whole points, so it ends on the exact score.
			current = current + ( long)( ( target - current ) * (double)( time/countTime ) );
			this.gameObject.GetComponent<TextMesh>().text = Util.FormatScore( this.current );
		}

	}
}
