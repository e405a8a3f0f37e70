/*
 * Serializes the EMF stroke-path record, whose body is a single bounds rectangle, through
 * RectangleSerializer in both directions.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfStrokePathHandler : EmfRecordHandler2
{
    public EmfStrokePathHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader dataReader, EmfPlusObjectState state)
    {
        EmfStrokePath rec = new EmfStrokePath(record);
        rec.Bounds = RectangleSerializer.ReadRectangle(dataReader);
        // The caller receives the typed record through the ref argument.
        record = rec;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter dataWriter, RecordWriteContext context)
    {
        // For a record of another type, rec is null and the write throws.
        var rec = record as EmfStrokePath;
        RectangleSerializer.WriteRectangle(dataWriter, rec.Bounds);
    }
}
