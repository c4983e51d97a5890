/*
 * Holds a LevelInfo on an object renamed LeaderboardSettings and kept across scene loads.
 */
using UnityEngine;

public sealed class LeaderboardSettings : MonoBehaviour
{
  public LevelInfo levelInfo;

  private void Awake()
  {
    base.name = "LeaderboardSettings";
    DontDestroyOnLoad(base.gameObject);
  }
}
