/// <summary>
/// Expands 3-byte source pixels into 4-byte target pixels, reversing the order of the three colour
/// bytes and setting the fourth byte to 0xff.
/// </summary>
internal sealed class BgrToRgbaConverter : PixelConverterBase
{
    protected override void ConvertRow(byte[] bits, int bitsStart, int bitsLength, int width, int height, byte[] maskBits, int offset, int maskStride)
    {
        {
            int maskStrideOffset;
            int bitsOffset;
            for (int i = 0; i < height; i++)
            {
                // Source rows sit rowStride bytes apart from bitsStart, and target rows sit
                // maskStride bytes apart from offset; e.g. row 2 with maskStride 40 and offset 4
                // starts at 84.
                int nextBitOffset = bitsStart + rowStride * i;
                maskStrideOffset = i * maskStride + offset;
                bitsOffset = nextBitOffset;
                for (int j = 0; j < width; j++)
                {
                    byte red = bits[bitsOffset++];
                    byte green = bits[bitsOffset++];
                    byte blue = bits[bitsOffset++];
                    // Source bytes 10, 20, 30 are written as 30, 20, 10, 255.
                    maskBits[maskStrideOffset++] = blue;
                    maskBits[maskStrideOffset++] = green;
                    maskBits[maskStrideOffset++] = red;
                    maskBits[maskStrideOffset++] = 0xff;
                }
            }
        }
    }
}
