/*
 * Reads an EMF resize-palette record by taking its IhPal field as one 32-bit integer. Writing
 * emits no bytes here and only sets the write context's color mode to indexed.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// ReadResizePaletteRecord
/// </summary>
sealed class ResizePaletteHandler : EmfRecordHandler2
{
    public override bool TryRead(ref EmfRecord record, BinaryReader stream, EmfPlusObjectState state)
    {
        var resizePalette = new EmfResizePalette(record) { IhPal = stream.ReadInt32() };
        record = resizePalette;
        return true;
    }

    public override void Write(EmfRecord record, BinaryWriter stream, RecordWriteContext context)
    {
        context.ColorMode = BitmapStorageKind.Indexed;
    }
}
