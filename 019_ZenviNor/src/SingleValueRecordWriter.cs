/// <summary>
/// Loads the pen chosen by an ellipse record's flags byte into the render state. It then passes the
/// record and state to the derived WriteTail.
/// </summary>
internal abstract class SingleValueRecordWriter : DelegatingRecordVisitor
{
    protected abstract void WriteTail(DrawEllipseRecord record, RenderState11 state);

    public override void Process(PacketHeader3 header, RenderState11 state)
    {
        DrawEllipseRecord record = (DrawEllipseRecord)header;

        state.LoadPen(record.GetFlagsByte());

        this.WriteTail(record, state);
    }
}
