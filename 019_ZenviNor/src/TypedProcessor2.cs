/// <summary>
/// Base that casts each header to an InterpolationModeRecord and passes it, with the render state,
/// to the subclass's ProcessTyped.
/// </summary>
internal abstract class TypedProcessor2 : StrategyBase
{
    protected abstract void ProcessTyped(InterpolationModeRecord record, RenderState11 state);

    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        InterpolationModeRecord record = (InterpolationModeRecord)header;
        this.ProcessTyped(record, state);
    }
}
