/// <summary>
/// Casts each record to FloatRecord, loads that record's pen into the render state, and then hands
/// both to the subclass's PaintContent.
/// </summary>
internal abstract class ContextPainter : DelegatingRecordVisitor
{
    protected abstract void PaintContent(FloatRecord record, RenderState11 state);

    public override void Process(PacketHeader3 a, RenderState11 b)
    {
        FloatRecord record = (FloatRecord)a;
        b.LoadPen(record.GetPenIndex());
        PaintContent(record, b);
    }
}
