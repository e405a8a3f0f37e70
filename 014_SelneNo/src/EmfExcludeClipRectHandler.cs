/*
 * Reads and writes the body of an exclude-clip-rectangle EMF record, which is a single rectangle
 * handled by RectangleIO.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfExcludeClipRectHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord r, BinaryReader reader, ReadContext parent)
    {
        // The typed record is built from the generic one and returned through the ref parameter.
        var record = new EmfExcludeClipRect(r);
        record.Clip = RectangleIO.ReadRectangle(reader);
        r = record;
        return true;
    }

    public override void WriteRecord(EmfRecord r, BinaryWriter writer, ConfigHolder parent)
    {
        EmfExcludeClipRect record = r as EmfExcludeClipRect;

        RectangleIO.WriteRectangle(writer, record.Clip);
    }
}
