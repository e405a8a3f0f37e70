/// <summary>
/// Casts the packet to a page-transform record and copies its page unit and scale into the render
/// state, first one at a time and then together.
/// </summary>
internal sealed class CadEntityWriter2 : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 a, RenderState11 b)
    {
        SetPageTransformRecord record = (SetPageTransformRecord)a;
        b.SetUnitType(record.ReadPageUnit());
        b.SetScale(record.ReadScale());
        b.SetUnit((UnitKind)record.ReadPageUnit(), record.ReadScale());
    }
}
