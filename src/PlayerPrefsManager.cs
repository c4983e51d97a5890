/*
 * Wraps PlayerPrefs with in-memory dictionaries. Setters only record pending changes. Getters read
 * pending changes first, then a cache, then PlayerPrefs, caching what they load. SaveNow or
 * SaveCoroutine moves pending values into the cache and writes them out, and pausing or quitting
 * can trigger SaveNow. The object renames itself and survives scene loads, so other scripts can
 * find it by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public sealed class PlayerPrefsManager : MonoBehaviour {
	
	/// <summary>
	/// Cached maps hold values known to be stored, and Changed maps hold values set but not yet
	/// written. A key can sit in both, and Changed wins on reads.
	/// </summary>
	private readonly IDictionary<string, string> stringsCached;
	private readonly IDictionary<string, string> stringsChanged;
	private readonly IDictionary<string, int> intsCached;
	private readonly IDictionary<string, int> intsChanged;

	public bool forceSaveOnPause = true;
	public bool forceSaveOnQuit = true;


	public PlayerPrefsManager() {
		this.stringsCached = new Dictionary<string, string>();
		this.stringsChanged = new Dictionary<string, string>();
		this.intsCached = new Dictionary<string, int>();
		this.intsChanged = new Dictionary<string, int>();
	}
	
	
	public bool UnsavedChanges {
		get { return this.stringsChanged.Count > 0 || this.intsChanged.Count > 0; }
	}
	
	
	private void Awake() {
		// Other scripts find the manager with GameObject.Find using this name.
		gameObject.name = typeof(PlayerPrefsManager).Name;
		DontDestroyOnLoad(gameObject);
	}
	
	private void OnApplicationPause() {
		if (forceSaveOnPause == true) {
			this.SaveNow();
		}
	}
	
	private void OnApplicationQuit() {
		if (forceSaveOnQuit == true) {
			this.SaveNow();
		}
	}

	public bool HasKey(string key) {
		if (this.stringsChanged.ContainsKey(key) == true) {
			return true;
		}
		if (this.stringsCached.ContainsKey(key) == true) {
			return true;
		}
		if (this.intsChanged.ContainsKey(key) == true) {
			return true;
		}
		if (this.intsCached.ContainsKey(key) == true) {
			return true;
		}
		// Falls through to PlayerPrefs for keys not yet read or set this session.
		return PlayerPrefs.HasKey(key);
	}

	public void SetString(string key, string value) {
		this.stringsChanged[key] = value;
	}

	public void SetInt(string key, int value) {
		this.intsChanged[key] = value;
	}


	public string GetString(string key) {
		string tmpString;
		if (this.stringsChanged.TryGetValue(key, out tmpString) == false) {
			if (this.stringsCached.TryGetValue(key, out tmpString) == false) {
				if (PlayerPrefs.HasKey(key) == true) {
					tmpString = PlayerPrefs.GetString(key);
				} else {
					// A missing key reads as an empty string and that value is cached, so later
					// direct PlayerPrefs writes to the key are not seen here.
					tmpString = string.Empty;
				}
				this.stringsCached.Add(key, tmpString);
			}
		}
		return tmpString;
	}


	public int GetInt(string key) {
		int tmpInt;
		if (this.intsChanged.TryGetValue(key, out tmpInt) == false) {
			if (this.intsCached.TryGetValue(key, out tmpInt) == false) {
				if (PlayerPrefs.HasKey(key) == true) {
					tmpInt = PlayerPrefs.GetInt(key);
				} else {
					tmpInt = 0;
				}
				this.intsCached.Add(key, tmpInt);
			}
		}
		return tmpInt;
	}


	/// <summary>
	/// The key is cleared from all four maps as well as storage, so neither a pending write nor a
	/// cached value brings it back.
	/// </summary>
	public void Delete(string key) {
		this.stringsChanged.Remove(key);
		this.stringsCached.Remove(key);
		this.intsChanged.Remove(key);
		this.intsCached.Remove(key);
		PlayerPrefs.DeleteKey(key);
	}


	public void DeleteAll() {
		this.stringsChanged.Clear();
		this.stringsCached.Clear();
		this.intsChanged.Clear();
		this.intsCached.Clear();
		PlayerPrefs.DeleteAll();
	}


	public void SaveNow() {
		// Save stuff now, in a straight line.
		foreach (var pair in this.stringsChanged) {
			this.stringsCached[pair.Key] = pair.Value;
			PlayerPrefs.SetString(pair.Key, pair.Value);
		}
		this.stringsChanged.Clear();
		foreach (var pair in this.intsChanged) {
			this.intsCached[pair.Key] = pair.Value;
			PlayerPrefs.SetInt(pair.Key, pair.Value);
		}
		this.intsChanged.Clear();
		PlayerPrefs.Save();
	}
	
	
	/// <summary>
	/// Pending changes are snapshotted and cleared up front, so values set while this runs go into
	/// the next save. It then writes one key per frame and, unlike SaveNow, does not call
	/// PlayerPrefs.Save.
	/// </summary>
	public IEnumerator SaveCoroutine() {
		// Copy all changed pairs onto stacks.
		Stack<KeyValuePair<string, string>> stringsToSave = new Stack<KeyValuePair<string, string>>();
		foreach (var pair in this.stringsChanged) {
			stringsToSave.Push(pair);
			this.stringsCached[pair.Key] = pair.Value;
		}
		this.stringsChanged.Clear();
		Stack<KeyValuePair<string, int>> intsToSave = new Stack<KeyValuePair<string, int>>();
		foreach (var pair in this.intsChanged) {
			intsToSave.Push(pair);
			this.intsCached[pair.Key] = pair.Value;
		}
		this.intsChanged.Clear();
		
		while (stringsToSave.Count > 0) {
			KeyValuePair<string, string> pair = stringsToSave.Pop();
			PlayerPrefs.SetString(pair.Key, pair.Value);
			yield return null;
		}

		while (intsToSave.Count > 0) {
			KeyValuePair<string, int> pair = intsToSave.Pop();
			PlayerPrefs.SetInt(pair.Key, pair.Value);
			yield return null;
		}
	}
}
