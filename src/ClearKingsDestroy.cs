/*
 * When destroyed, clears KingManager's new-king flags, which also persists them.
 */
using UnityEngine;

public sealed class ClearKingsDestroy : MonoBehaviour
{
  void OnDestroy()
  {
    var kingManager = GameObject.Find("KingManager").GetComponent<KingManager>();
    kingManager.ClearNewKings();
  }
}
