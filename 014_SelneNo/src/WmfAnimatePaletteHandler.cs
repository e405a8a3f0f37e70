using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// WMF handler for AnimatePalette WMF record
/// </summary>
internal sealed class WmfAnimatePaletteHandler : WmfRecordHandler2
{
    /// <summary>
    /// Reads the WMF record data into the supplied object.
    /// </summary>
    /// <param name="obj">WMF object.</param>
    /// <param name="reader">The binary reader.</param>
    /// <param name="record">The WMF record.</param>
    public override void ReadData(WmfObject obj, WmfReader reader, WmfRecord record)
    {
        var animatePaletteObj = obj as WmfAnimatePalette;
        // A handler only accepts WmfAnimatePalette. Any other object type fails with an
        // ArgumentException naming both types.
        if (!(obj is WmfAnimatePalette))
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920616) + obj.GetType().Name);
        }

        animatePaletteObj.Start = reader.ReadUInt16();
        // The entry count is a 16-bit field read before the entries, so at most 65535 entries can
        // be read.
        int entriesCount = reader.ReadUInt16();
        animatePaletteObj.LogPalette.PaletteArgb32Entries = reader.ReadInt32Array(entriesCount);
    }

    /// <summary>
    /// Saves the WMF record info into the writer.
    /// </summary>
    /// <param name="obj">WMF object.</param>
    /// <param name="writer">The writer to write the binary data of the record to.</param>
    public override void WriteData(WmfObject obj, BinaryStreamWriter writer)
    {
        var wmfCreatePalette = obj as WmfAnimatePalette;
        if (wmfCreatePalette is null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + obj.GetType().Name);
        }

        // Fields are written in the order ReadData reads them: start, entry count, entries.
        writer.WriteShort((Int16)wmfCreatePalette.Start);
        // The count is written as a word, so a palette only reads back intact if its entry count
        // fits in 16 bits.
        writer.WriteWord(wmfCreatePalette.LogPalette.PaletteArgb32Entries.Length);
        writer.WriteDwordArray(wmfCreatePalette.LogPalette.PaletteArgb32Entries);
    }
}
