/*
 * Converts the EMF StrokeAndFillPath record, whose only field is its bounds rectangle, between
 * binary form and an EmfStrokeAndFillPath object.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Reads and writes the EMF StrokeAndFillPath record.
/// </summary>
internal sealed class StrokeAndFillPathCodec : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfStrokeAndFillPath path = new EmfStrokeAndFillPath(record);
        // The bounds rectangle is the only data read.
        path.Bounds = RectangleIO.ReadRectangle(reader);
        record = path;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfStrokeAndFillPath path = record as EmfStrokeAndFillPath;
        // Writes only the bounds, mirroring ReadRecord.
        RectangleIO.WriteRectangle(writer, path.Bounds);
    }
}
