/*
 * When reading, replaces the generic EMF record with an EmfSetMetaRgn built from it, takes no
 * bytes from the reader and reports success.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

#nullable disable

internal sealed class EmfSetMetaRgnHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSetMetaRgn setMetaRgn = new EmfSetMetaRgn(record);
        record = setMetaRgn;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
    }
}
