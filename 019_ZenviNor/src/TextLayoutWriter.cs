/// <summary>
/// Applies a world-translate record by translating the state's world transform, appending when the
/// record's enabled flag is set and prepending otherwise.
/// </summary>
internal sealed class TextLayoutWriter : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
    {
        WorldTranslateRecord record = (WorldTranslateRecord)(object)header;
        state.GetWorldTransform().Translate(record.GetOffsetX(), record.GetOffsetY(), record.IsEnabledFlag() ? MatrixOrder.Append : MatrixOrder.Prepend);
    }
}
