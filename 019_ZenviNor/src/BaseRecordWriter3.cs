/// <summary>
/// Casts the header to PathRecord, loads its byte value as the font and its flags as the pen into
/// state, then calls WriteBody.
/// </summary>
internal abstract class BaseRecordWriter3 : DelegatingRecordVisitor
{
    public abstract void WriteBody(RenderState11 state);

    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        PathRecord record = (PathRecord)header;
        state.LoadFont(record.ReadByteValue());
        state.LoadPen((int)record.GetFlags());
        WriteBody(state);
    }
}
