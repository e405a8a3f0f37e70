/*
 * Reads and writes the EMF ellipse record. Reading wraps the incoming record in an EmfEllipse,
 * fills its Box from the stream and hands it back through the ref parameter; writing emits only
 * the Box.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfEllipseHandler : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfEllipse emfEllipse = new EmfEllipse(record);
        emfEllipse.Box = RectangleSerializer.ReadRectangle(reader);
        // The caller's reference is replaced, so it receives the typed EmfEllipse in place of the
        // generic record.
        record = emfEllipse;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfEllipse emfEllipse = record as EmfEllipse;
        RectangleSerializer.WriteRectangle(writer, emfEllipse.Box);
    }
}
