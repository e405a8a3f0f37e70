/*
 * Codec for the EMF+ set-compositing-mode record: reading uses the ref parameter to swap the
 * generic record for an EmfPlusSetCompositingMode built from it and reports success, while writing
 * emits nothing.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusCompositingModeHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusSetCompositingMode setCompositingMode = new EmfPlusSetCompositingMode(record);
        record = setCompositingMode;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
    }
}
