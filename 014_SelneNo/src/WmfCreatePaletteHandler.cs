/*
 * Reads and writes the WMF CreatePalette object: a 16-bit 0x0300 value, a 16-bit entry count, then
 * that many 32-bit palette entries. Both directions throw ArgumentException when the object is not
 * a WmfCreatePalette.
 */
using System;

using SelneNo.FileFormats.Wmf.Objects;

internal sealed class WmfCreatePaletteHandler : GraphicObjectRecordHandler
{
    public override void Apply(WmfObject wmfObject, WmfReader reader, WmfRecord recordType)
    {
        var createPalette = wmfObject as WmfCreatePalette;
        if (!(wmfObject is WmfCreatePalette))
        {
            throw new ArgumentException(GetType().Name + StringDecoder.DecodeString(312920616) + wmfObject.GetType().Name);
        }
        // Any value other than 0x0300 stops the load with ImageLoadException before the count is
        // read.
        if (reader.ReadUInt16() != 0x0300)
        {
            throw new SelneNo.CoreExceptions.ImageLoadException(StringDecoder.DecodeString(312921576));
        }
        // The count is an unsigned 16-bit value, so at most 65535 entries are read.
        var numberOfPalletes = reader.ReadUInt16();
        createPalette.LogPalette.PaletteArgb32Entries = reader.ReadInt32Array(numberOfPalletes);
    }

    public override void Write(WmfObject wmfObject, BinaryStreamWriter writer)
    {
        var createPalette = wmfObject as WmfCreatePalette;
        if (createPalette == null)
        {
            throw new ArgumentException(this.GetType().Name + StringDecoder.DecodeString(312920581) + wmfObject.GetType().Name);
        }
        writer.WriteShort(0x0300);
        writer.WriteWord(createPalette.LogPalette.PaletteArgb32Entries.Length);
        writer.WriteDwordArray(createPalette.LogPalette.PaletteArgb32Entries);
    }
}
