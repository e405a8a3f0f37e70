/*
 * Base for record handlers. Each entity is cast to a drawing record, and the pen is loaded from a
 * byte flag read from that record. The record then goes to the subclass's WriteData.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class DataWriterBase : DelegatingRecordVisitor {
    public override void Process(PacketHeader3 entity, RenderState11 writer) {
        // Any other entity type throws InvalidCastException here.
        DrawingRecordState record = (DrawingRecordState) entity;
        writer.LoadPen(record.ReadByteFlag());
        WriteData(record, writer);
    }

    protected abstract void WriteData(DrawingRecordState point, RenderState11 writer);
}
