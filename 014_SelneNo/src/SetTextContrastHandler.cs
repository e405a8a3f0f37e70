/*
 * Decodes an EMF+ SetTextContrast record by wrapping the generic record in an
 * EmfPlusSetTextContrast, which replaces it through the ref parameter.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class SetTextContrastHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        // No bytes are taken from reader; the record is built from the already-read generic
        // record, and returning true reports success.
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetTextContrast contrast = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetTextContrast(record);
        record = contrast;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
    }
}
