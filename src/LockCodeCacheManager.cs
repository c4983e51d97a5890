/*
 * Persistent owner of the game's LockCodeCache. Awake loads it from the LockCodeCache player pref
 * and merges in startingLockCodes. SaveNow writes it back on pause and quit. A PlayerPrefsManager
 * object must already exist when Awake runs.
 */
using UnityEngine;

public sealed class LockCodeCacheManager : MonoBehaviour {
	public string[] startingLockCodes;

	private PlayerPrefsManager playerPrefsManager;
	private LockCodeCache lockCodeCache;
	
	public LockCodeCache LockCodeCache {
		get {
			return lockCodeCache;
		}
	}
	
	void Awake () {
		playerPrefsManager = GameObject.Find ("PlayerPrefsManager").GetComponent<PlayerPrefsManager>();
		DontDestroyOnLoad (gameObject);

		Load ();
	}

	void OnApplicationPause () {
		SaveNow ();
	}

	void OnApplicationQuit () {
		SaveNow ();
	}

	public void SaveNow () {
		string str = Util.LockCodeCacheToString(lockCodeCache);
		playerPrefsManager.SetString("LockCodeCache", str);
		playerPrefsManager.SaveNow();
	}

	public void Load () {
		string str = playerPrefsManager.GetString ("LockCodeCache");
		lockCodeCache = Util.LockCodeCacheFromString (str);
		// Starting codes are added again on every load, and the set drops the duplicates.
		foreach (var lockCode in startingLockCodes) {
			lockCodeCache.Add(lockCode);
		}
	}
}
