/*
 * Highlights this button with newKingMaterial and a size pulse while the king manager reports a
 * new king. Otherwise it restores the material read in Awake and sets the scale to the pulse's
 * minimum. Start applies the current state, and later changes arrive through the subscribed event.
 */
using UnityEngine;

public sealed class KingButton : MonoBehaviour {
	public Material newKingMaterial;
	private KingManager kingManager;
	private SizePulse sizePulse;
	private Material kingMaterial = null;

	void Awake () {
		kingManager = GameObject.Find("KingManager").GetComponent<KingManager>();
		sizePulse = gameObject.GetComponent<SizePulse>();
		kingMaterial = renderer.material;
		kingManager.NewKingChanged += HandleNewKingChanged;
	}
	
	void Start () {
		HandleNewKingChanged(kingManager.HasNewKing);
	}
	
	void OnDestroy() {
		kingManager.NewKingChanged -= HandleNewKingChanged;
	}

	private void HandleNewKingChanged(bool isNewKing) {
		if(isNewKing) {
			sizePulse.enabled = true;
			renderer.material = newKingMaterial;
		}
		else {
			sizePulse.enabled = false;
			renderer.material = kingMaterial;
			transform.localScale = Vector3.one * sizePulse.MinScale;
		}
	}
}
