/*
 * Treats the object as unlocked when its lock code is empty, when the code is in the cached set,
 * or when no cache object exists. enabledLocked inverts whether it is active.
 */
using UnityEngine;

public sealed class SwitchActiveByLockCode : MonoBehaviour {

	public string lockCode;
	public bool enabledLocked;
	
	private void Start() {
		bool isUnlocked;
		if (lockCode == string.Empty) {
			isUnlocked = true;
		} else {
			GameObject obj = GameObject.Find("LockCodeCache");
			if (obj != null) {
				LockCodeCacheManager lccm = obj.GetComponent<LockCodeCacheManager>();
				isUnlocked = lccm.LockCodeCache.Contains(lockCode);
			} else {
				isUnlocked = true;
			}
		}
		gameObject.SetActive(isUnlocked ^ enabledLocked);
	}
}
