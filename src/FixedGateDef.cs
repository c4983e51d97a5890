/// <summary>
/// Spawn data for a fixed gate: base timing and speed plus the gate's centre row and opening size.
/// </summary>
public sealed class FixedGateDef : BaseEntityDef 
{
    public int center;
    public int size;

    public FixedGateDef(EntityType type, int time, float speed, int center, int size)
        : base(type, time, speed)
    {
        this.center = center;
        this.size = size;
    }
}
