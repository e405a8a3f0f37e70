/// <summary>
/// Ignores the entity and sets the handler's world transform to a newly constructed AffineMatrix8.
/// </summary>
internal sealed class DefaultStyleApplier : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 entity, RenderState11 handler)
    {
        handler.SetWorldTransform(new AffineMatrix8());
    }
}
