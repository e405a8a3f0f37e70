/// <summary>
/// Casts the incoming header to FillPathRecord, loads its brush and font into the state, then calls
/// the subclass's WriteExtra.
/// </summary>
internal abstract class NodeWriterBase : DelegatingRecordVisitor {
    public override void Process(PacketHeader3 header, RenderState11 state) {
        FillPathRecord record = (FillPathRecord)header;
        state.LoadBrush(record.GetKey(), record.IsActive());
        state.LoadFont(record.ReadFlags());
        this.WriteExtra(state);
    }

    public abstract void WriteExtra(RenderState11 state);
}
