/*
 * Holds data for one clamp gate: the base entity fields plus a center, a size that
 * ClampGateScript.Load halves, and the clampPosition x at which its blocks start closing.
 */
using UnityEngine;

public sealed class ClampGateDef : BaseEntityDef {
  public int center;
	public int size;
  public float clampPosition;

  public ClampGateDef (EntityType type, int time, float speed, int center, int size, float clampPosition) : base(type, time, speed) {
    this.center = center;
    this.size = size;
    this.clampPosition = clampPosition;
  }
}
