/*
 * Casts each header to PieRecord, which throws for other types, and loads its flags as the state's
 * pen before calling SerializeCore. Subclasses therefore see the pen already set.
 */
#nullable disable
internal abstract class RecordSerializer3 : DelegatingRecordVisitor
{
	public abstract void SerializeCore(PieRecord record, RenderState11 state);

	public override void Process(PacketHeader3 header, RenderState11 state)
	{
		PieRecord record = (PieRecord)header;
		state.LoadPen(record.GetFlags());
		SerializeCore(record, state);
	}
}
