/// <summary>
/// Casts each header to a CompositingQualityRecord and passes it with the render state to the
/// subclass's ProcessItem. A header of any other type throws InvalidCastException.
/// </summary>
internal abstract class ItemProcessorBase : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        CompositingQualityRecord record = (CompositingQualityRecord)(object)header;
        ProcessItem(record, state);
    }
    protected abstract void ProcessItem(CompositingQualityRecord record, RenderState11 state);
}
