/*
 * Spawn data for a slow-mo pickup: base entity timing plus the lane index in center.
 */
using UnityEngine;

public sealed class SlowMoTriggerDef : BaseEntityDef
{
    public int center;

    public SlowMoTriggerDef(EntityType type, int time, float speed, int center) :
        base(type, time, speed)
	{
        this.center = center;
	}
}
