/*
 * Wraps the base record as EmfRealizePalette without reading further bytes, and writes no body
 * bytes for it.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Handles <see cref="EmfRealizePalette"/> record
/// </summary>	
internal sealed class EmfRealizePaletteHandler : EmfRecordHandler2
{
    public EmfRealizePaletteHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
    {
        var realizePaletteRecord = new EmfRealizePalette(record);
        record = realizePaletteRecord;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {

    }
}
