/*
 * Hooks this object's MeshButtonScript activation to ShareScore, which reads the persistent
 * Statistics object and builds a status string from formatted score, level name, artist and hash.
 */
using UnityEngine;

public sealed class ShareButtonActivated : MonoBehaviour
{
  // Use this for initialization
  void Start()
  {
    var meshButtonScript = base.gameObject.GetComponent<MeshButtonScript>();
    meshButtonScript.Activated += () =>
       {
          ShareScore();
       };
  }

  private void ShareScore()
  {
    var stats = GameObject.Find("Statistics").GetComponent<StatisticsScript>();

    var score = Util.FormatScore(stats.score);
    var name = stats.levelInfo.Name;
    var artist = stats.levelInfo.Artist;
    var hash = stats.levelInfo.Hash;

    var status = "Just got " + score + " points on " + name + " by " + artist + ". #sizedoesmattergame #" + hash;
  }
}
