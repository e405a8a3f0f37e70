/// <summary>
/// Writes the alpha mask of 32-bit pixels as bits
/// </summary>
internal sealed class AlphaMaskWriter : ColorPalette2
{
    /// <summary>
    /// Masks that set one bit of a byte, most significant bit first
    /// </summary>
    private static readonly byte[] gamutTest;
    /// <summary>
    /// Masks that clear one bit of a byte, most significant bit first
    /// </summary>
    private static readonly byte[] gamutTest2;

    static AlphaMaskWriter()
    {
        gamutTest = new byte[8];
        gamutTest2 = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            // Index 0 maps to the most significant bit, so pixel 0 of each byte lands in bit 7;
            // index 3 gives 0x10 and its clearing mask 0xEF.
            int shift = 7 - (i % 8);
            byte mask = (byte)(1 << shift);
            gamutTest[i] = mask;
            mask = (byte)~mask;
            gamutTest2[i] = mask;
        }
    }

    /// <summary>
    /// Empty constructor
    /// </summary>
    public AlphaMaskWriter()
    {
    }

    /// <summary>
    /// Writes one bit per source pixel into the destination bytes
    /// </summary>
    public void WriteMaskBits(int x, int[] source, int sourceIndex, int matrixWidth, byte[] destination, int destinationIndex, int bytePosition)
    {
        while (matrixWidth > 0)
        {
            // This is the exclusive end bit index within the current byte: starting at bit 5 with
            // 10 pixels left gives min(3, 10) + 5 = 8, filling bits 5 to 7.
            int numOfByteIterations = System.Math.Min(8 - bytePosition, matrixWidth) + bytePosition;
            // Existing bits outside the written range are kept because the byte is read, then
            // changed bit by bit.
            byte data = destination[destinationIndex];

            for (int i = bytePosition; i < numOfByteIterations; i++)
            {
                int color = source[sourceIndex++];
                byte a = (byte)(color >> 24);
                byte b = (byte)(color >> 16);
                byte g = (byte)(color >> 8);
                byte r = (byte)color;
                // A pixel clears its bit only when all four channels exceed 0x7F; any channel at
                // or below 0x7F sets the bit.
                bool inMask = b > 0x7f && g > 0x7f && r > 0x7f & a > 0x7f;
                if (inMask)
                {
                    data &= gamutTest2[i];
                }
                else
                {
                    data |= gamutTest[i];
                }
            }

            int loadedPix = numOfByteIterations - bytePosition;
            bytePosition = 0;
            matrixWidth -= loadedPix;
            destination[destinationIndex] = data;
            // The destination index only advances after bit 7 is written, so a partial final byte
            // leaves the index on that byte.
            if (numOfByteIterations % 8 == 0)
            {
                destinationIndex++;
            }
        }
    }
}
