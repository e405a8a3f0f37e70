/*
 * Reads and writes the EMF set-color-space record, whose only payload is one 32-bit integer, IhCS.
 * Reading wraps the incoming record in an EmfSetColorSpace and swaps it in through the ref
 * parameter; writing emits that integer.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SetColorSpaceRecordHandler : EmfRecordHandler2
{
    #region Public Methods

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        var emr = new EmfSetColorSpace(record)
        {
            IhCS = reader.ReadInt32(),
        };
        record = emr;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        // For any other record type, as returns null and the Write below throws
        // NullReferenceException.
        var emr = record as EmfSetColorSpace;
        writer.Write(emr.IhCS);
    }

    #endregion
}
