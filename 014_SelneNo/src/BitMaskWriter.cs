/// <summary>
/// Packs a run of ARGB pixels into a 1-bit-per-pixel bitmap, most significant bit first, since
/// maskOn[i] is 1 &lt;&lt; (7 - i). A pixel whose alpha, red, green and blue all exceed 0x7F clears
/// its bit, and any other pixel sets it. Bits outside the run keep their earlier values.
/// DecodeBlock starts at bitPosition within output[currentByteIndex], fills to the end of the byte
/// or until width runs out, and writes the byte back. It then continues at bit 0 of the next byte:
/// bitPosition 6 with width 5 fills bits 6 and 7, then bits 0 to 2 of the following byte.
/// </summary>
internal sealed class BitMaskWriter : IBlockDecoder
{
    private static readonly byte[] maskOn;
    private static readonly byte[] maskOff;

    static BitMaskWriter()
    {
        maskOn = new byte[8];
        maskOff = new byte[8];
        for (int i = 0; i < 8; i++)
        {
            int index = 7 - (i % 8);
            byte b = (byte)(1 << index);
            maskOn[i] = b;
            b = (byte)~b;
            maskOff[i] = b;
        }
    }

    public void DecodeBlock(int xOutput, int[] argbLine, int position, int width, byte[] output, int currentByteIndex, int bitPosition)
    {
        while (width > 0)
        {
            int nextBit = System.Math.Min(8 - bitPosition, width) + bitPosition;
            byte data = output[currentByteIndex];

            for (int bit = bitPosition; bit < nextBit; bit++)
            {
                int color = argbLine[position++];
                byte a = (byte)(color >> 24);
                byte r = (byte)(color >> 16);
                byte g = (byte)(color >> 8);
                byte b = (byte)(color & 0xff);

                if ((r > 0x7f) && (g > 0x7f) && (b > 0x7f) && (a > 0x7f))
                {
                    data &= maskOff[bit];
                }
                else
                {
                    data |= maskOn[bit];
                }
            }

            int readed = nextBit - bitPosition;

            bitPosition = 0;
            width -= readed;

            output[currentByteIndex] = data;
            if ((nextBit % 8) == 0)
            {
                currentByteIndex += 1;
            }
        }
    }
}
