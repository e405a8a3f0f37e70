/// <summary>
/// Represents TIFF 16bit per pixel custom compression exporter.
/// </summary>
internal sealed class PaletteLookupBuilder : IndexedBitmapDecoder
{
    /// <summary>
    /// Precomputes, for each of the 256 possible input bytes, the RGB555 output of every palette
    /// index packed in that byte, so a row can be converted by table lookup.
    /// </summary>
    protected override byte[][] BuildColorTable(int[] palette)
    {
        int n;
        byte[][] quanarrays = new byte[256][];
        int i, j, k;
        int nQuanBytes = BytesPerLine * SamplesPerByte;
        for (n = 0; n < 256; n++)
        {
            quanarrays[n] = new byte[nQuanBytes];
            i = 0;
            for (j = 0; j < SamplesPerByte; j++)
            {
                // Indices are taken from the high bits first: with TargetBitsPerPixel 4 and
                // SampleMask 0xF, byte 0x3A gives index 3, then index 10.
                k = n >> (8 - (j + 1) * TargetBitsPerPixel) & SampleMask;
                var color = palette[k];
                var r = (color >> 16) & 0xFF;
                var g = (color >> 8) & 0xFF;
                var b = color & 0xFF;
                // Blue fills the low five bits and red the high five, each scaled from 0 to 255
                // down to 0 to 31 with rounding.
                var s = (ushort)(((((int)(b / 8.225806451612904 + 0.5)) & 0x1F) |
                                  ((((int)(g / 8.225806451612904 + 0.5)) & 0x1F) << 5) |
                                  ((((int)(r / 8.225806451612904 + 0.5)) & 0x1F) << 10)));
                quanarrays[n][i++] = (byte)s;
                quanarrays[n][i++] = (byte)((s & 0xFF00) >> 8);
            }
        }

        return quanarrays;
    }
}
