/*
 * Reads and writes an EMF select-palette record body as one 32-bit palette index. On read it
 * replaces the generic record passed by reference with the typed one.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class SelectPaletteHandler2 : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        var emfSelectPalette = new EmfSelectPalette(record) { IhPal = reader.ReadInt32() };
        record = emfSelectPalette;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var emfSelectPalette = record as EmfSelectPalette;
        writer.Write(emfSelectPalette.IhPal);
    }
}
