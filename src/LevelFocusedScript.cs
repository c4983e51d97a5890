/*
 * Keeps the level menu buttons in step with whichever scroll bar element is focused. Start
 * subscribes Focus, waits for the end of the frame, then refocuses the element named in
 * MenuCameraSettings.focusPointName to restore the earlier selection. Focus enables Play only for
 * level portals whose lock code is unlocked. It also points the highscores button at the level and
 * records the element's name for the next visit.
 */
using System.Collections;
using UnityEngine;

public sealed class LevelFocusedScript : MonoBehaviour {
	private ScrollBarScript scrollBar;
	private LevelInfo levelInfo;
	public LevelInfo LevelInfo {
		get {
			return this.levelInfo;
		}
	}

	IEnumerator Start() {
		this.levelInfo = null;

		scrollBar = gameObject.GetComponent<ScrollBarScript> ();
		scrollBar.OnFocused += new ScrollBarScript.DelegateOnFocused(Focus);
		
		yield return new WaitForEndOfFrame ();

		string focusPointName = GameObject.Find ("MenuCameraSettings").GetComponent<MenuCameraSettings>().focusPointName;
		if (focusPointName != null) {
			// Find the focus point with the same name as the last one.
			foreach (GameObject element in scrollBar.Elements) {
				if (element.name == focusPointName) {
					// Focus it.
					scrollBar.Focus(element);
					break;
				}
			}
		}
	}
	
	void OnDestroy () {
		scrollBar.OnFocused -= Focus;
	}
	
	void Focus (GameObject element) {
		GameObject go = GameObject.Find ("LockCodeCache");

		LevelPortal levelPortal = element.GetComponent<LevelPortal>();
		
		// An element without a LevelPortal clears LevelInfo and deactivates both buttons.
		if (levelPortal == null) {
			this.levelInfo = null;
			
			GameObject.Find ("HighscoresButton").GetComponent<SliderScript>().Deactivate();
			GameObject.Find ("PlayButton")      .GetComponent<SliderScript>().Deactivate();
		} else {
			this.levelInfo = levelPortal.levelInfo;

			// With no LockCodeCache object in the scene, every level counts as playable. Otherwise
			// the required code must be in the cache. An empty required code always passes
			// Contains.
			if (go) {

				LockCodeCacheManager lockCodeCacheManager = go.GetComponent<LockCodeCacheManager> ();
				
				if (lockCodeCacheManager.LockCodeCache.Contains (levelInfo.requiredLockCode)) {
					GameObject.Find ("PlayButton").GetComponent<SliderScript>().Activate();
				} else {
					GameObject.Find ("PlayButton").GetComponent<SliderScript>().Deactivate();
				}

			} else {
				GameObject.Find ("PlayButton").GetComponent<SliderScript>().Activate();
			}

			GameObject.Find ("HighscoresButton").GetComponent<SliderScript>().Activate();

			// The highscores button's ButtonBox child receives the level, so its leaderboard
			// settings match the focused level.
			GameObject.Find ("HighscoresButton")
				.FindInChildren("ButtonBox")
				.GetComponent<SetLeaderboardSettingsActivated>()
				.levelInfo = levelInfo;
			
			// Store memory of focus.
			GameObject.Find ("MenuCameraSettings").GetComponent<MenuCameraSettings>().focusPointName = levelInfo.Hash;
		}

		MenuCameraSettings menuCameraSettings = GameObject.Find ("MenuCameraSettings").GetComponent<MenuCameraSettings>();
		// This name is set for every focused element, and it is what Start matches against on the
		// next visit.
		menuCameraSettings.focusPointName = element.name;
	}
}
