/// <summary>
/// ApplyCore ignores the header and render state it receives and returns at once.
/// </summary>
internal sealed class EmptyRecordProcessor : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
    }
}
