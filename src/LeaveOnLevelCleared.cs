/*
 * Leaves the level once GameScript raises LevelCompleted. It plays leaveSound, then after delay
 * seconds takes one of two paths. From the tutorial it returns to the level pack list. Otherwise
 * it loads the run's results into the Statistics object and opens the statistics scene. Without a
 * Game object the component disables itself.
 */
using UnityEngine;

public sealed class LeaveOnLevelCleared : MonoBehaviour {
	public float delay;
	public AudioClip leaveSound;

	bool isTransitioning;
	float time;
	
	void Awake () {
		GameObject game = GameObject.Find ("Game");
		if (game == null) {
			enabled = false;
			return;
		}
		game.GetComponent<GameScript>().LevelCompleted += () => {
			if (leaveSound != null) {
				AudioSource.PlayClipAtPoint(leaveSound, Vector3.zero);
			}
			// A positive delay only arms the timer checked in Update. A delay of zero or less
			// leaves at once.
			if (delay > 0) {
				isTransitioning = true;
			} else {
				leave();
			}
		};
	}

	void Start () {
		isTransitioning = false;
		time = 0;
	}

	void Update () {
		if (isTransitioning) {
			time += Time.deltaTime;
			// Example: with delay 2, it leaves on the first frame where accumulated time reaches 2
			// seconds. isTransitioning is cleared first, so leave runs only once.
			if (time >= delay) {
				isTransitioning = false;
				leave();
			}
		}
	}

	void leave () {
		TransitionScript transition = GameObject.Find ("Camera").GetComponent<TransitionScript>();
		if (Application.loadedLevelName == "TutorialScene") {
			transition.Transit("LevelPackScene", Transition.Up);
		} else {
			GameScript game = GameObject.Find ("Game").GetComponent<GameScript>();
			ScoreTrackerScript scoreTracker = GameObject.Find ("ScoreTracker").GetComponent<ScoreTrackerScript>();
			MultiplierTrackerScript multiplierTracker = GameObject.Find ("MultiplierTracker").GetComponent<MultiplierTrackerScript>();
			StatisticsScript statistics = GameObject.Find ("Statistics").GetComponent<StatisticsScript>();
			statistics.Load (
				game.levelInfo,
				scoreTracker.Score,
				game.LayersCompleted,
				multiplierTracker.PerfectPercentage,
				multiplierTracker.MaxMultiplier);
			transition.Transit("StatisticsScene", Transition.Up);
		}
	}
}
