/*
 * Loads a stored highscore table by hash and fills three text meshes with the top three formatted
 * scores.
 */
using UnityEngine;

public class TopScoresScript : MonoBehaviour {
	public GameObject score1;
	public GameObject score2;
	public GameObject score3;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Loads the table from storage again on every call instead of keeping it.
	/// </summary>
	public bool HasScores(string hash) {
		HighscoreTable table = Util.LoadHighscoreTableFromStorage( hash );
		
		return table.Count > 0;
	}

	public void LoadFromHash(string hash) {
        
        HighscoreTable table = Util.LoadHighscoreTableFromStorage(hash);
		
		// Each slot is filled only if the table has that many entries, and blanked otherwise. For
		// example, a table of two fills score1 and score2 and clears score3.
		if(table.Count > 0) {
            long score = table.Get(0).Score;
			score1.GetComponent<TextMesh>().text = Util.FormatScore(score);				
		} else {
			score1.GetComponent<TextMesh>().text = string.Empty;
		}		
		
		if(table.Count > 1) {
			long score = table.Get(1).Score;
			score2.GetComponent<TextMesh>().text = Util.FormatScore(score);
		} else {
			score2.GetComponent<TextMesh>().text = string.Empty;
		}
		
		if(table.Count > 2) {
			long score = table.Get(2).Score;
			score3.GetComponent<TextMesh>().text = Util.FormatScore(score);
		} else {
			score3.GetComponent<TextMesh>().text = string.Empty;
		}
	}
}
