/*
 * Shows newKingMaterial with a size pulse when the king manager has a new king for this icon's
 * level leaderboard, and the original material otherwise. The leaderboard id depends on whether
 * the device model contains amazon. An event with true rechecks this level's leaderboard, while an
 * event with false resets the icon at once, including its scale.
 */
using UnityEngine;

public sealed class KingIcon : MonoBehaviour {
	public LevelInfo levelInfo;
	public Material newKingMaterial;
	private KingManager kingManager;
	private SizePulse sizePulse;
	private Material kingMaterial;

	void Awake () {
		kingManager = GameObject.Find("KingManager").GetComponent<KingManager>();
		sizePulse = gameObject.GetComponent<SizePulse>();
		kingMaterial = renderer.material;
		kingManager.NewKingChanged += HandleNewKingChanged;
	}
	
	void Start () {
		UpdateIcon();
	}
	
	void OnDestroy() {
		if(kingManager != null) {
			kingManager.NewKingChanged -= HandleNewKingChanged;
		}
	}
	
	private void HandleNewKingChanged(bool isNewKing) {
		if(isNewKing) {
			UpdateIcon();
		}
		else {
			sizePulse.enabled = false;
			renderer.material = kingMaterial;
			// Disabling the pulse can leave it mid-pulse.
			transform.localScale = Vector3.one * sizePulse.MinScale;
		}
	}
	
	private void UpdateIcon() {
		string leaderboardId = SystemInfo.deviceModel.ToLower().Contains("amazon") ? levelInfo.amazonLeaderboardId : levelInfo.googlePlayleaderboardId;
		if(kingManager.GetNewKing(leaderboardId)) {
			sizePulse.enabled = true;
			renderer.material = newKingMaterial;
		}
		else {
			sizePulse.enabled = false;
			renderer.material = kingMaterial;
		}
	}
}
