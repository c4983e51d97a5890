/*
 * Carries the LevelInfo that StreamedLevelFocusedScript reads from a focused scroll bar element.
 */
using UnityEngine;

public sealed class LevelPortal : MonoBehaviour
{
    public LevelInfo levelInfo;
}
