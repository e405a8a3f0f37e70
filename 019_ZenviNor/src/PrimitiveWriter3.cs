/// <summary>
/// Casts each header to FillEllipseRecord, which throws for other types, loads its brush by key and
/// active flag, then calls ProcessRecord.
/// </summary>
internal abstract class PrimitiveWriter3 : DelegatingRecordVisitor
{
    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        FillEllipseRecord record = (FillEllipseRecord)header;
        state.LoadBrush(record.GetKey(), record.IsActive());
        this.ProcessRecord(record, state);
    }

    protected abstract void ProcessRecord(FillEllipseRecord record, RenderState11 state);
}
