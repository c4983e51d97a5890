/*
 * Shows a marker while the player leads the level's leaderboard, rechecking whenever the
 * leaderboard or the score changes. When the lead begins, the marker pops in with a scale
 * animation and a sound. It disables itself on streamed levels, when there is no Game object, or
 * when no leaderboard is returned.
 */
using UnityEngine;

public sealed class KingIndicator : MonoBehaviour {
	private GameScript game;
	private ISocial social;
	private ScoreTrackerScript scoreTracker;
	private ILeaderboard leaderboard;
	private bool switchedOn;
	private IAnimation scaleAnimation;
	
	// Use this for initialization
	void Start () {
		if (GameObject.Find("Game") == null || GameObject.Find("Game").GetComponent<GameScript>().Streamed) {
			gameObject.SetActive(false);
			return;
		}
		
		game = GameObject.Find("Game").GetComponent<GameScript>();
		social = GameObject.Find("SocialManager").GetComponent<SocialManager>().Active;
		scoreTracker = GameObject.Find("ScoreTracker").GetComponent<ScoreTrackerScript>();
		
		leaderboard = social.GetLeaderboard(SystemInfo.deviceModel.ToLower().Contains("amazon") ? game.levelInfo.amazonLeaderboardId : game.levelInfo.googlePlayleaderboardId);
		if (leaderboard == null) {
			gameObject.SetActive(false);
			return;
		}
		
		leaderboard.Changed += HandleLeaderboardChanged;
		scoreTracker.ScoreChanged += HandleScoreChanged;
		
		// The scale grows from 0 to 40 and then settles to 10, taking 0.2 for each step. While the
		// animation is not playing, the scale holds at 10.
		scaleAnimation = LerpAnimation.Create(0, 40, 0.2f).Chain(LerpAnimation.Create(40, 10, 0.2f));
		
		// switchedOn starts at the current state, so a lead that already exists at start shows
		// without the pop.
		switchedOn = IsKing();
		UpdateIndicator();
	}
	void Update () {
		scaleAnimation.Update(Time.deltaTime);
		if (scaleAnimation.State == AnimationState.Playing) {
			transform.localScale = new Vector3(scaleAnimation.Current, scaleAnimation.Current, 1);
		}
		else {
			transform.localScale = new Vector3(10, 10, 1);
		}
	}
	
	private void HandleLeaderboardChanged (ILeaderboard leaderboard) {
		UpdateIndicator();
	}
	
	private void HandleScoreChanged (long scoreSnapshot) {
		UpdateIndicator();
	}
	
	void OnDestroy () {
		if (leaderboard != null) {
			leaderboard.Changed -= HandleLeaderboardChanged;
		}
		
		if (scoreTracker != null) {
			scoreTracker.ScoreChanged -= HandleScoreChanged;
		}
	}
	
	void UpdateIndicator () {
		if (IsKing()) {
			// The pop and the sound play only when the marker switches from off to on.
			if (!switchedOn) {
				switchedOn = true;
				scaleAnimation.Reset().Play();
				audio.Play();
			}
			renderer.enabled = true;
		}
		else {
			switchedOn = false;
			renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// The player leads when the entry list is empty, when the top entry is the local user, or when
	/// the live score beats the top score. Null entries count as not leading.
	/// </summary>
	private bool IsKing () {
		var entries = leaderboard.GetEntries();
		if (entries == null) {
			return false;
		}
		if (entries.Count == 0) {
			return true;
		}
		if (entries[0].UserId == social.LocalUser.Id) {
			return true;
		}
		if (scoreTracker.Score > entries[0].Score) {
			return true;
		}
		return false;
	}
}
