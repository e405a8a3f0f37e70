/*
 * Reads and writes the EMF set-background-color record. The generic record is wrapped in an
 * EmfSetBkColor whose color comes from one RGB value, and writing emits that color back.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SetBkColorRecordHandler : EmfRecordHandler2
{
    public SetBkColorRecordHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
    {
        EmfSetBkColor emfSetBkColor = new EmfSetBkColor(record);
        emfSetBkColor.Argb32Color = RgbColorSerializer.ReadRgb(reader);
        record = emfSetBkColor;
        // Always true; no shared state is touched.
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfSetBkColor setBkColor = record as EmfSetBkColor;
        RgbColorSerializer.WriteRgb(writer, setBkColor.Argb32Color);
    }
}
