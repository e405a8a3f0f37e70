/*
 * Converts RGB pixels to YCbCr with a fixed-point lookup table built once for the type. Both
 * ConvertRow overloads look up each channel's contribution, add three entries per output
 * component, drop the 16 fractional bits and clamp the result to 0–255. One overload works on
 * interleaved byte triples, the other on packed ARGB integers.
 */
#nullable enable

internal sealed class YCbCrConverter : JpegPixelLoader
{
    protected static readonly int[] lookupTable;

    public YCbCrConverter(SelneNo.IPartialRawDataLoader rawDataLoader)
    {
        InnerLoader = rawDataLoader;
        PixelFormat = SelneNo.PixelDataFormat.YCbCr;
    }

    static YCbCrConverter()
    {
        lookupTable = BuildLookupTable();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetComponentCount()
    {
        return 3;
    }

    private static int[] BuildLookupTable()
    {
        // Adding 128 in 16.16 form centres Cb and Cr. It is folded into the blue segments, so each
        // sum picks it up exactly once.
        int CBCR_OFFSET = 128 << 16;

        double cR = 0.299;
        double cG = 0.587;
        double cB = 0.114;
        double cRCr = 0.5;
        double cGCr = 0.41868758915834514;
        double cBCr = 0.08131241084165478;
        double cRCb = 0.16873589164785552;
        double cGCb = 0.3312641083521444;
        double cBCb = 0.5;

        // Nine segments of 256 entries each: 0–2 hold the Y terms for r, g and b, 3–5 the Cr terms
        // and 6–8 the Cb terms, matching the offsets used in ConvertRow.
        var lookup = new int[3 * 3 * 256];

        for (int i = 0; i < 256; i++)
        {
            /* YCbCr.Y  =     cR * r     +     cG * g     +     cB * b    */
            lookup[i] = ToFixedPoint(cR) * i;
            lookup[256 + i] = ToFixedPoint(cG) * i;
            lookup[512 + i] = ToFixedPoint(cB) * i;

            /* YCbCr.Cb = -0.16874 * r   +  -0.33126 * g   +   0.5     * b */
            lookup[1536 + i] = -ToFixedPoint(cRCb) * i;
            lookup[1792 + i] = -ToFixedPoint(cGCb) * i;
            lookup[2048 + i] = ToFixedPoint(cBCb) * i + CBCR_OFFSET;

            /* YCbCr.Cr =     0.5     * r   +  -0.41869 * g   +  -0.08131 * b */
            lookup[768 + i] = ToFixedPoint(cRCr) * i;
            lookup[1024 + i] = -ToFixedPoint(cGCr) * i;
            lookup[1280 + i] = -ToFixedPoint(cBCr) * i + CBCR_OFFSET;
        }

        return lookup;
    }

    private static int ToFixedPoint(double d)
    {
        // Scales to 16.16 and rounds: 0.299 gives 19595, 0.587 gives 38470 and 0.114 gives 7471.
        // These add up to 65536, so white gives Y = 255.
        return (int)((d * 65536d) + 0.5);
    }

    protected override void ConvertRow(byte[] source, byte[] result)
    {
        // Each pixel takes three bytes in both arrays, so the source and result must be the same
        // size.
        if (source.Length != result.Length)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.JpegException("Cannot convert YCbCr to RGB color space");
        }

        for (int offset = 0; offset < source.Length; offset += 3)
        {
            int r = source[offset];
            int g = source[offset + 1];
            int b = source[offset + 2];

            int y = (lookupTable[r] + lookupTable[g + (1 << 8)] + lookupTable[b + (2 << 8)]) >> 16;
            int cb = (lookupTable[r + (6 << 8)] + lookupTable[g + (7 << 8)] + lookupTable[b + (8 << 8)]) >> 16;
            int cr = (lookupTable[r + (3 << 8)] + lookupTable[g + (4 << 8)] + lookupTable[b + (5 << 8)]) >> 16;
            // For any gray pixel (r = g = b), the Cb and Cr coefficients cancel exactly in fixed
            // point and leave 128.
            result[offset] = Clamp(y);
            result[offset + 1] = Clamp(cb);
            result[offset + 2] = Clamp(cr);
        }
    }

    protected override void ConvertRow(int[] sourceArray, int sourceOffset, int count, byte[] result, int resultOffset = 0)
    {
        int r, g, b;
        byte[] receiver = result;
        int receiverIndex = resultOffset;
        int[] lut = lookupTable;
        for (int reader = sourceOffset, readerLimit = sourceOffset + count; reader < readerLimit; reader++)
        {
            int argb = sourceArray[reader];
            // Alpha in the top byte is ignored, and the byte casts keep only the low eight bits of
            // each shift.
            r = (byte)(argb >> 16);
            g = (byte)(argb >> 8);
            b = (byte)argb;
            int y = (lut[r] + lut[(g) + (1 << 8)] + lut[(b) + (2 << 8)]) >> 16;
            int cb = (lut[(r) + (6 << 8)] + lut[(g) + (7 << 8)] + lut[(b) + (8 << 8)]) >> 16;
            int cr = (lut[(r) + (3 << 8)] + lut[(g) + (4 << 8)] + lut[(b) + (5 << 8)]) >> 16;

            // Three bytes are written per input pixel, so the result needs 3 × count bytes from
            // resultOffset.
            receiver[receiverIndex++] = Clamp(y);
            receiver[receiverIndex++] = Clamp(cb);
            receiver[receiverIndex++] = Clamp(cr);
        }
    }

    private static byte Clamp(int i)
    {
        if (i < 0)
        {
            return 0;
        }

        if (i > byte.MaxValue)
        {
            return byte.MaxValue;
        }

        return (byte)i;
    }
}
