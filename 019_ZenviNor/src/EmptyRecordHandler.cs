/// <summary>
/// Handles a record by doing nothing with its header or render state.
/// </summary>
internal sealed class EmptyRecordHandler : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
    }
}
