/*
 * Reads and writes the single 32-bit IhPal field of an EmfSelectPalette record. Reading wraps the
 * incoming record in the typed class, replaces it through the ref parameter and returns true.
 */
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSelectPaletteSerializer : EmfRecordHandler2
{
    public EmfSelectPaletteSerializer() { }

    public override bool ReadRecord(ref EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        EmfSelectPalette palette = new EmfSelectPalette(record);
        palette.IhPal = reader.ReadInt32();
        record = palette;
        return true;
    }

    public override void WriteRecord(EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        EmfSelectPalette palette = record as EmfSelectPalette;
        writer.Write(palette.IhPal);
    }
}
