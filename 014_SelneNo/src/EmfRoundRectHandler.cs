/*
 * Reads and writes the body of an EMF round-rectangle record: a bounding box followed by a corner
 * size, in the same order in both directions.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfRoundRectHandler : EmfRecordHandler2
{
    public EmfRoundRectHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfRoundRect roundRect = new EmfRoundRect(record) { Box = RectangleSerializer.ReadRectangle(reader), Corner = SizeIO.ReadSize(reader) };
        // The ref parameter hands the caller the typed record in place of the generic one it
        // passed in.
        record = roundRect;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfRoundRect rect = (record as EmfRoundRect);
        RectangleSerializer.WriteRectangle(writer, rect.Box);
        SizeIO.WriteSize(writer, rect.Corner);
    }
}
