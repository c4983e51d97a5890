/*
 * Byte-backed enum of five entity kinds, numbered 0 to 4 in the order listed.
 */
using UnityEngine;

public enum EntityType : byte
{
    FixedGate = 0,
    SlowMoTrigger,
    BodyDoubleTrigger,
    ClampGate,
    TutorialGate
}
