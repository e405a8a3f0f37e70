/// <summary>
/// A chunk of kind FGbz whose palette is read lazily. ParseBody only records where the body starts
/// and skips GetLength bytes; the first GetPalette call reads that segment through GetReader into a
/// PaletteChunk2 and caches it, so parsing must have set dataLocation first. SetPalette calls
/// GetPalette, so it may load the stored palette before replacing it.
/// </summary>
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class PaletteBlock : DjvuChunk
{
    [Newtonsoft.Json.JsonProperty] private long dataLocation;
    [Newtonsoft.Json.JsonProperty] private PaletteChunk2 palette;

    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.FGbz;
    }

    public PaletteChunk2 GetPalette()
    {
        if (palette == null)
        {
            palette = LoadPalette();
        }

        return palette;
    }

    public void SetPalette(PaletteChunk2 value)
    {
        if (GetPalette() != value)
        {
            palette = value;
        }
    }

    protected override void ParseBody(SerializableBinaryReader reader)
    {
        dataLocation = reader.CurrentPosition();
        reader.SeekTo(reader.CurrentPosition() + GetLength());
    }

    private PaletteChunk2 LoadPalette()
    {
        PaletteChunk2 result = null;
        using (SerializableBinaryReader segmentReader = GetReader().ReadSegmentAt(dataLocation, GetLength()))
        { 
            var loaded = new PaletteChunk2(segmentReader);
            result = loaded;
            return result; 
        }
    }
}
