/*
 * Builds pages of king entries for every level in the level pack and adds each page to the scroll
 * bar. Each entry's name text, icon and button get that level's info, and its label gets the level
 * name.
 */
using UnityEngine;

public sealed class KingListGenerator : MonoBehaviour {
	public ScrollBarScript scrollBar;
	public GameObject kingEntryPrefab;
	
	void Awake () {
		LevelPack levelPack = GameObject.Find("LevelPack").GetComponent<LevelPackProvider>().levelPack;
		int y = 0;
		int x = 0;

		GameObject page = new GameObject("Page");
		scrollBar.AddElement(page);
		foreach(LevelInfo levelInfo in levelPack.levels) {
			GameObject kingEntry = Instantiate(kingEntryPrefab) as GameObject;
			kingEntry.transform.parent = page.transform;
			kingEntry.transform.localPosition = new Vector3(x * 35f - 25f, 12f - y * 10f, 0f);
			kingEntry.transform.localRotation = Quaternion.identity;
			kingEntry.transform.localScale = Vector3.one * 0.6f;

			kingEntry.FindInChildren("NameText").GetComponent<KingText>().levelInfo = levelInfo;
			kingEntry.FindInChildren("LevelText").GetComponent<TextMesh>().text = levelInfo.Name;
			kingEntry.FindInChildren("KingIcon").GetComponent<KingIcon>().levelInfo = levelInfo;
			kingEntry.FindInChildren("Button").GetComponent<EnterLevelPackActivated>().levelInfo = levelInfo;

			// Entries fill columns of three, two columns per page: the fourth level lands at x 1,
			// y 0, at position (10, 12), and the seventh starts a new page.
			++y;
			if(y == 3) {
				y = 0;
				++x;
				
				if(x == 2) {
					x = 0;
					page = new GameObject("Page");
					scrollBar.AddElement(page);
				}
			}
		}
	}
}
