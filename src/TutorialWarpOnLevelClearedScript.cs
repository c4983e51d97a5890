/*
 * Closes this object's WarpScript when the tutorial gate controller raises LevelCleared.
 */
using UnityEngine;

public sealed class TutorialWarpOnLevelClearedScript : MonoBehaviour
{
	private void Awake()
	{
		var warpScript = gameObject.GetComponent<WarpScript>();
		GameObject.Find("Tutorial").GetComponent<TutorialGateController>().LevelCleared += () =>
		{
			warpScript.Close();
		};
	}
}
