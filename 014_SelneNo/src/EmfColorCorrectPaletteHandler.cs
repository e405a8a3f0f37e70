using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

/// <summary>
/// Defines <see cref="EmfColorCorrectPaletteHandler" />
/// </summary>
internal sealed class EmfColorCorrectPaletteHandler : EmfRecordHandler2
{
    /// <summary>
    /// The ReadRecord
    /// </summary>
    /// <param name="record">The record<see cref="EmfRecord"/></param>
    /// <param name="reader">The reader<see cref="BinaryReader"/></param>
    /// <param name="objectState">The objectState<see cref="EmfPlusObjectState"/></param>
    /// <returns>The <see cref="bool"/></returns>
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState objectState)
    {
        EmfColorCorrectPalette emfColorCorrectPaletteRecord = new EmfColorCorrectPalette(record);
        emfColorCorrectPaletteRecord.IhPalette = reader.ReadInt32();
        emfColorCorrectPaletteRecord.NFirstEntry = reader.ReadInt32();
        emfColorCorrectPaletteRecord.NPalEntries = reader.ReadInt32();
        reader.ReadInt32(); // reserved
        record = emfColorCorrectPaletteRecord;
        return true;
    }
    /// <summary>
    /// The WriteRecord
    /// </summary>
    /// <param name="record">The record<see cref="EmfRecord"/></param>
    /// <param name="writer">The writer<see cref="BinaryWriter"/></param>
    /// <param name="context">The context<see cref="RecordWriteContext"/></param>
    public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfColorCorrectPalette emfColorCorrectPaletteRecord = record as EmfColorCorrectPalette;
        writer.Write(emfColorCorrectPaletteRecord.IhPalette);
        writer.Write(emfColorCorrectPaletteRecord.NFirstEntry);
        writer.Write(emfColorCorrectPaletteRecord.NPalEntries);
        writer.Write((int)0); // reserved
    }
}
