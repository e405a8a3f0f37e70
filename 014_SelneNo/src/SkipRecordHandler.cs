/*
 * Skips the body of a record on read by moving past its size less the 8-byte type and size header.
 * It writes nothing and marks the context as not implemented.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SkipRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord emfRecord, BinaryReader readStream, ReadContext context)
    {
        var recordSize = emfRecord.Size - 8;
        readStream.BaseStream.Position += recordSize;
        return true;
    }
    public override void WriteRecord(EmfRecord emfRecord, BinaryWriter writeStream, ConfigHolder context)
    {
        context.Value = ContextState.NotImplementedNotification;
    }
}
