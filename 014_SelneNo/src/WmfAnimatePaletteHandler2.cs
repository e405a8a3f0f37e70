/// <summary>
/// Reads and writes a palette animation record: a 16-bit Start value, a 16-bit entry count and that
/// many 32-bit color entries.
/// </summary>
internal sealed class WmfAnimatePaletteHandler2 : WmfRecordHandler
{
    public WmfAnimatePaletteHandler2()
    {
    }

    public override void ProcessRecord(global::SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, BinaryStreamReader reader, global::SelneNo.FileFormats.Wmf.Objects.WmfRecord record)
    {
        global::SelneNo.FileFormats.Wmf.Objects.WmfAnimatePalette palette = (wmfObject as global::SelneNo.FileFormats.Wmf.Objects.WmfAnimatePalette);
        
        // Any object other than a WmfAnimatePalette is rejected with a message naming this handler
        // and the object's type.
        if (!((wmfObject is global::SelneNo.FileFormats.Wmf.Objects.WmfAnimatePalette)))
            throw new global::System.ArgumentException(GetType().Name + StringTable.GetString(1522765660) + wmfObject.GetType().Name);

        palette.Start = reader.ReadUInt16();
        // The count is unsigned 16-bit, so at most 65535 entries are read.
        int count = reader.ReadUInt16();
        palette.LogPalette.PaletteArgb32Entries = reader.ReadInt32Array(count);
        return ;
    }

    public override void SelectObjectHandle(global::SelneNo.FileFormats.Wmf.Objects.WmfObject wmfObject, WmfWriter writer)
    {
        global::SelneNo.FileFormats.Wmf.Objects.WmfAnimatePalette palette = (wmfObject as global::SelneNo.FileFormats.Wmf.Objects.WmfAnimatePalette);
        
        if (palette == null)
            throw new global::System.ArgumentException(GetType().Name + StringTable.GetString(1522765691) + wmfObject.GetType().Name);

        // Start, the entry count and the entries go to the writer in the order ProcessRecord reads
        // them; Start is cast to short, which keeps its 16 bits.
        writer.cjgo((short)palette.Start);
        writer.cjgp(palette.LogPalette.PaletteArgb32Entries.Length);
        writer.cjgr(palette.LogPalette.PaletteArgb32Entries);
        return ;
    }
}
