/*
 * Skips an EMF+ record by seeking past its DataSize bytes, leaving the record unchanged.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class SkipRecordHandler2 : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader r, ReadContext p)
    {
        r.BaseStream.Seek(record.DataSize, SeekOrigin.Current);
        return true;
    }
}
