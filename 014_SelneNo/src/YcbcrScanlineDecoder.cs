/*
 * Converts YCbCr samples to opaque 32-bit RGB pixels. Each pixel's three bytes come from
 * _compression.Read, which advances the offset, and are turned into colour through the inherited
 * lookup table. BeginRow flushes _compression, and CopyPixels hands it raw data.
 */
using SelneNo;

internal sealed class YcbcrScanlineDecoder : YCbCrLookupTableBase
{
    private readonly IPaletteSource _compression;

    #region Constructor

    public YcbcrScanlineDecoder(int bitsPerSample, int width, int height, Rectangle invalidRectangle, TiffOptionsSnapshot options, IPaletteSource compression)
        : base(bitsPerSample, width, height, invalidRectangle, options) =>
        _compression = compression;

    #endregion

    protected override void WritePixels(object imageData, ref int idx, byte[] data, int offset, int bitsPerSample, int lenght)
    {
        int[] result = (int[])imageData;
        // The table has seven 256-entry segments. Y at 0, 256 and 512 feeds R, G and B; Cr at 768
        // and 1280 feeds R and G; Cb at 1024 and 1536 feeds G and B. Sums are fixed point with 16
        // fraction bits.
        int[] cb2RGBTable = lookupTable;
        for (int i = 0; i < lenght; ++i)
        {
            byte[] yCbCr = _compression.Read(data, ref offset);

            byte sy = yCbCr[0];
            byte cb = yCbCr[1];
            byte cr = yCbCr[2];

            int r = (cb2RGBTable[sy] + cb2RGBTable[cr + 768]) >> 16;
            int g = (cb2RGBTable[sy + 256] + cb2RGBTable[cb + 1024] + cb2RGBTable[cr + 1280]) >> 16;
            int b = (cb2RGBTable[sy + 512] + cb2RGBTable[cb + 1536]) >> 16;

            // The fixed-point sums can fall outside 0..255, so each channel is clamped before
            // packing.
            if (r < 0)
                r = 0;
            else if (r > 0xFF)
                r = 0xFF;

            if (g < 0)
                g = 0;
            else if (g > 0xFF)
                g = 0xFF;

            if (b < 0)
                b = 0;
            else if (b > 0xFF)
                b = 0xFF;

            r <<= 16;
            g <<= 8;

            result[idx++] = unchecked((int)0xFF000000) | r | g | b;
        }
    }

    protected override void BeginRow() => _compression.Flush();

    protected override void CopyPixels(byte[] inputData, int inputOffset, int imageWidth, int rawImageDataOffset) => _compression.Write(inputData, inputOffset, imageWidth, rawImageDataOffset);
}
