using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

/// <summary>
/// Represents EMF record handler for the <see cref="EmfCreatePalette"/> record
/// </summary>
internal sealed class EmfCreatePaletteHandler : EmfRecordHandlerBase
{
    /// <summary>
    /// Updates record parameters with the passed reader
    /// </summary>
    /// <param name="currentRecord"></param>
    /// <param name="reader"></param>
    /// <param name="loadingState"></param>
    /// <returns></returns>
    public override bool ReadRecord(ref EmfRecord currentRecord, BinaryReader reader, ReadContext loadingState)
    {
        // Fields are read as the palette index and then the log palette. WriteRecord must keep the
        // same order.
        EmfCreatePalette typedRecord = new EmfCreatePalette(currentRecord);
        typedRecord.IhPal = reader.ReadInt32();
        typedRecord.LogPalette = EmfPaletteSerializer.ReadLogPalette(reader);
        // The typed record replaces the caller's record through the ref parameter.
        currentRecord = typedRecord;
        return true;
    }

    /// <summary>
    /// Saves parameters to <see cref="BinaryWriter"/> according record via record handler properties
    /// </summary>
    /// <param name="currentRecord"></param>
    /// <param name="writer"></param>
    /// <param name="options"></param>
    public override void WriteRecord(EmfRecord currentRecord, BinaryWriter writer, ConfigHolder options)
    {
        // Writes in the order ReadRecord reads: palette index, then log palette.
        EmfCreatePalette typedRecord = new EmfCreatePalette(currentRecord);
        writer.Write(typedRecord.IhPal);
        EmfPaletteSerializer.WriteLogPalette(writer, typedRecord.LogPalette);
    }
}
