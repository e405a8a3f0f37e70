/*
 * Reads and writes the clip rectangle of an EMF+ set-clip-rect record, replacing the generic
 * record with a typed one.
 */
using System.IO;

using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusSetClipRectHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord item, BinaryReader reader, ReadContext context)
    {
        item = new EmfPlusSetClipRect(item) {ClipRect = RectangleFSerializer2.ReadRectangleF(reader)};
        return true;
    }

    public override void WriteRecord(EmfPlusRecord emfPlusRecord, BinaryWriter writer, ConfigHolder config)
    {
        // The cast expects the record passed in to be the typed set-clip-rect record.
        RectangleFSerializer2.WriteRectangleF((emfPlusRecord as EmfPlusSetClipRect).ClipRect, writer);
    }
}
