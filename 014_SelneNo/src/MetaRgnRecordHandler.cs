/*
 * Turns a generic EMF record into an EmfSetMetaRgn through the ref parameter without reading from
 * the reader, and always reports success; WriteRecord writes nothing.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class MetaRgnRecordHandler : EmfRecordHandler2
{
    public MetaRgnRecordHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfSetMetaRgn emfSetMetaRgn = new EmfSetMetaRgn(record);
        record = emfSetMetaRgn;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
    }
}
