/// <summary>
/// Casts each header to TextRenderingHintRecord, which throws InvalidCastException for any other
/// non-null type, and passes it with the state to the subclass's ApplyRecord.
/// </summary>
internal abstract class ValueApplierBase2 : StrategyBase
{
	protected override void ApplyCore(PacketHeader3 header, RenderState11 state)
	{
		TextRenderingHintRecord record = (TextRenderingHintRecord)header;
		ApplyRecord(record, state);
	}

	protected abstract void ApplyRecord(TextRenderingHintRecord record, RenderState11 state);
}
