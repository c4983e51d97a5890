/*
 * Byte-backed enum of four collision stages, numbered 0 to 3 in the order listed.
 */
using UnityEngine;

public enum CollisionState : byte
{
    Incoming = 0,
    StartTouch,
    PassedMiddle,
    Finished
}
