/// <summary>
/// Decodes pixels packed several to a byte, where each stored value is a delta added to the
/// previous pixel's value modulo 2^depth, and the running result indexes a palette. CopyPixels
/// writes palette colours into an int array. OnPixelRun walks the same bits without writing, so the
/// running value stays in step across skipped pixels, and OnNewRow resets that value to 0 at each
/// row start.
/// </summary>
internal sealed class BitPackedDecoder : PackedPixelReader {
    #region Fields

    private byte runningValue;
    private readonly byte valueMask;

    private readonly int[] palette;
    #endregion
    public BitPackedDecoder(int depth, int rowWidth, int rowCount, int[] p, SelneNo.Rectangle bounds)
        : base(depth, rowWidth, rowCount, bounds)
    {
        // For depth 2 the mask is 3, so the running sums wrap within 0..3.
        valueMask = (byte)((1 << depth) - 1);
        palette = p;
    }

    protected override void CopyPixels(object state, ref int count, byte[] buffer, int offset, int bufferOffset, int length)
    {
        int[] dest = state as int[];

        int byteDepth = GetLevel();
        int parts = BitsPerPixel();
        // At least 8 bits are consumed per unit, so with 2-bit pixels four values share one byte.
        int rowBits = (int)(parts < 8 ? 8 : parts);
        byte mask = valueMask;
        byte val = runningValue;

        int[] colorPalette = palette;

        while (length > 0)
        {
            // Decodes as many pixels as remain in the current unit: for 2-bit pixels with
            // bufferOffset 2 that is (8 - 2) / 2 = 3.
            int c = (int)System.Math.Min((long)length, (rowBits - bufferOffset) / parts);

            byte bufVal = buffer[offset];
            for (int i = 1; i <= c; i++)
            {
                // Values are taken from the most significant bits first: with bufferOffset 0 and
                // 2-bit pixels the shifts are 6, 4, 2 and 0.
                byte bufLocalVal = (byte)((bufVal >> rowBits - bufferOffset - i * parts) & mask);
                // Example with mask 3: a running value of 3 plus a delta of 2 gives 5, which masks
                // to 1.
                val += bufLocalVal;
                val &= mask;
                dest[count++] = colorPalette[val];
            }
            bufferOffset += c * parts;
            if (bufferOffset == rowBits)
            {
                bufferOffset = 0;
                // A fully consumed unit advances offset by GetLevel() and restarts reading at bit
                // 0.
                offset += byteDepth;
            }
            length -= c;
        }

        runningValue = val;
    }

    protected override void OnNewRow()
    {
        runningValue = 0;
    }

    protected override void OnPixelRun(byte[] buf, int offset, int bufferOffset, int length)
    {
        int parts;
        byte val;
        int i, j, bufLen;
        byte mask;

        int byteDepth = GetLevel();
        parts = BitsPerPixel();
        j = (int)(parts < 8 ? 8 : parts);
        mask = valueMask;
        val = runningValue;
        while (length > 0)
        {
            bufLen = (int)(System.Math.Min((long)length, (j - bufferOffset) / parts));
            byte bufVal = buf[offset];
            for (i = 1; i <= bufLen; i++)
            {
                byte bufLocalVal = (byte)((bufVal >> j - bufferOffset - i * parts) & mask);
                val += bufLocalVal;
                val &= mask;
            }
            bufferOffset += bufLen * parts;

            if (bufferOffset == j)
            {
                bufferOffset = 0;
                offset += byteDepth;
            }
            length -= bufLen;
        }

        runningValue = val;
    }
}
