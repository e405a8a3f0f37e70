/// <summary>
/// Strategy whose ApplyCore ignores the header and state, changing nothing.
/// </summary>
internal sealed class NoOpSink : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
    }
}
