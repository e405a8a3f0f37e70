/*
 * Reads and writes the single offset point of an EMF offset-clip-region record. Reading wraps the
 * incoming record in the specific record type and hands it back through the ref parameter, and
 * writing emits the same point.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfOffsetClipRgnRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord rec, BinaryReader reader, ReadContext infoHolder)
    {
        var newRec = new EmfOffsetClipRgn(rec);
        newRec.Offset = PointSerializer.ReadPoint(reader);
        rec = newRec;
        return true;
    }

    public override void WriteRecord(EmfRecord rec, BinaryWriter writer, ConfigHolder infoHolder)
    {
        var newRec = rec as EmfOffsetClipRgn;

        PointSerializer.WritePoint(writer, newRec.Offset);
    }
}
