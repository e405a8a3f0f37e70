/// <summary>
/// Casts each incoming PacketHeader3 to TextContrastRecord and hands it, with the render state, to
/// the subclass's HandleRecord.
/// </summary>
internal abstract class TypedRecordHandler : StrategyBase
{
    protected abstract void HandleRecord(TextContrastRecord p0, RenderState11 p1);

    protected override void ApplyCore(PacketHeader3 a, RenderState11 b)
    {
        TextContrastRecord p0 = (TextContrastRecord)a;
        this.HandleRecord(p0, b);
    }
}
