/*
 * Reads and writes the clip rectangle of an EMF exclude-clip-rect record through
 * RectangleSerializer.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class ExcludeClipRectRecordHandler : EmfRecordHandler2
{
    public ExcludeClipRectRecordHandler()
    {
    }

    public override bool ReadRecord(ref global::SelneNo.FileFormats.Emf.Emf.Records.EmfRecord wmfRecord, BinaryReader reader,
        EmfPlusObjectState state)
    {
        var excludeClipRect = new EmfExcludeClipRect(wmfRecord);
        EmfExcludeClipRect record = excludeClipRect;
        record.Clip = RectangleSerializer.ReadRectangle(reader);
        // The ref record is replaced with the typed record, so the caller receives it with its
        // rectangle filled in.
        wmfRecord = record;

        return true;
    }

    public override void WriteRecord(global::SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        var excludeClipRect = record as EmfExcludeClipRect;
        RectangleSerializer.WriteRectangle(writer, excludeClipRect.Clip);
    }
}
