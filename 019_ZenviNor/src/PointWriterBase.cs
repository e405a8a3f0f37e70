/// <summary>
/// Casts each header to FillPieRecord, loads the brush from its key and active flag, then lets
/// subclasses write the fields.
/// </summary>
internal abstract class PointWriterBase : DelegatingRecordVisitor
{
	protected abstract void WriteFields(FillPieRecord record, RenderState11 state);

	public override void Process(PacketHeader3 header, RenderState11 state)
	{
		FillPieRecord record = (FillPieRecord)(object)header;
		state.LoadBrush(record.GetKey(), record.IsActive());
		this.WriteFields(record, state);
	}
}
