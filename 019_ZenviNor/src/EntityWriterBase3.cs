/// <summary>
/// Process casts each header to ContentRecord2 and hands it with the state to WriteEntity.
/// </summary>
internal abstract class EntityWriterBase3
    : DelegatingRecordVisitor {
    [global::System.Runtime.CompilerServices.SpecialName]
    protected abstract void WriteEntity(ContentRecord2 record, RenderState11 state);

    public override void Process(PacketHeader3 header, RenderState11 state) {
        var record = (ContentRecord2)header;
        WriteEntity(record, state);
    }
}
