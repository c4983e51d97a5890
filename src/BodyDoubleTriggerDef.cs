/*
 * Spawn data for a body double pickup: base entity timing plus the lane index in center.
 */
using UnityEngine;

public sealed class BodyDoubleTriggerDef : BaseEntityDef
{
	public int center;
	
	public BodyDoubleTriggerDef(EntityType type, int time, float speed, int center) :
        base(type, time, speed)
	{
        this.center = center;
	}
}
