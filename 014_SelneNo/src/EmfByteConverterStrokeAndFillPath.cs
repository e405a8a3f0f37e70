/*
 * Reads and writes the StrokeAndFillPath EMF record, whose body here is only its bounds rectangle:
 * ReadRecord replaces the passed record with a typed one, and WriteRecord writes the rectangle
 * back.
 */
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>   An emf record StrokeAndFillPath reader. </summary>
internal sealed class EmfByteConverterStrokeAndFillPath : EmfRecordHandler2
{
    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        var path = new EmfStrokeAndFillPath(record) { Bounds = RectangleSerializer.ReadRectangle(reader) };
        record = path;

        return true;
    }

    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        var path = record as EmfStrokeAndFillPath;

        RectangleSerializer.WriteRectangle(writer, path.Bounds);
    }
}
