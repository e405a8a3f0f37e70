/// <summary>
/// For each byte value, lists the B, G, R bytes of every sample packed in it, highest bits first.
/// Each palette int gives blue from bits 16-23 and red from the low byte. With 1 bit per sample,
/// byte 0x80 takes palette[1] for its first sample and palette[0] for the other seven.
/// </summary>
internal sealed class PaletteLookupBuilder2 : IndexedBitmapDecoder
{
    protected override byte[][] BuildColorTable(int[] palette)
    {
        int i, j;
        byte[][] entries = new byte[256][];
        int idx;
        int maxIdx = this.SamplesPerByte * this.BytesPerLine;
        // Fill a new pallete
        for (i = 0; i < 256; i++)
        {
            entries[i] = new byte[maxIdx];
            idx = 0;
            // Extract the indexed color from the palette for the current pixel
            for (j = 0; j < this.SamplesPerByte; j++)
            {
                int mask = i >> 8 - ((j + 1) * this.TargetBitsPerPixel) & this.SampleMask;
                int paletteIndex = palette[mask];

                byte b = (byte)(paletteIndex >> 16);
                byte g = (byte)(paletteIndex >> 8);
                byte r = (byte)paletteIndex;

                entries[i][idx++] = b;
                entries[i][idx++] = g;
                entries[i][idx++] = r;
            }
        }

        return entries;
    }
}
