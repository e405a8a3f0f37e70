/// <summary>
/// Serializes a color palette into a chunk payload: a four-byte big-endian tag, then red, green and
/// blue for each entry, with alpha dropped.
/// </summary>
internal sealed class PaletteChunk : ChunkBase {
    private Aspose.PSD.IColorPalette palette;
    public PaletteChunk(Aspose.PSD.IColorPalette palette) {
        this.palette = palette;
    }
    public Aspose.PSD.IColorPalette GetPalette() {
        return this.palette;
    }
    public void SetPalette(Aspose.PSD.IColorPalette value) {
        this.palette = value;
    }
    protected override byte[] BuildPayload() {
        // The payload size is 4 + 3n; for example, 256 entries give 772 bytes.
        byte[] payload = new byte[4 + this.palette.EntriesCount * 3];
        BigEndianConverter.WriteBytes(1347179589u, payload, 0L);
        int position = 4;
        for (int index = 0; index < this.palette.EntriesCount; index++) {
            int argb = this.palette.Argb32Entries[index];
            // Each shift followed by a byte cast keeps the low eight bits, so ARGB 0xFF336699
            // gives 0x33, 0x66 and 0x99.
            byte red = (byte) (argb >> 16);
            byte green = (byte) (argb >> 8);
            byte blue = (byte) argb;
            payload[position++] = red;
            payload[position++] = green;
            payload[position++] = blue;
        }
        return payload;
    }
}
