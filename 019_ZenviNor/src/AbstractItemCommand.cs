internal abstract class AbstractItemCommand : DelegatingRecordVisitor
{
    public abstract void __n7c42c3f30055f616fbac2a13(DrawRectsRecord record, RenderState11 renderState);

    public override void Process(PacketHeader3 header, RenderState11 renderState)
    {
        DrawRectsRecord record = (DrawRectsRecord)header;
        renderState.LoadPen(record.ReadByte());
        __n7c42c3f30055f616fbac2a13(record, renderState);
    }
}
