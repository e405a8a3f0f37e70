/*
 * Reads a reset-clip record by wrapping the given record without consuming input, and writes
 * nothing for it.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class ResetClipRecordHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord recordRef, BinaryReader reader, ReadContext context)
    {
        recordRef = new EmfPlusResetClip(recordRef);
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder context)
    {
    }
}
