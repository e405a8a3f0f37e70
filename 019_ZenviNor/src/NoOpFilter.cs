/// <summary>
/// Overrides ApplyCore with an empty body, so applying it changes nothing.
/// </summary>
internal sealed class NoOpFilter : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 entity, RenderState11 geometryFactory)
    {
    }
}
