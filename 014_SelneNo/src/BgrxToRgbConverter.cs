/// <summary>
/// Turns 4-byte source pixels into 3-byte output pixels through fixed-point lookup sums. Each
/// output channel adds one LookupTable entry per input byte. Each entry comes from a 256-entry
/// section chosen by adding a multiple of 256 to the index. The fourth source byte is skipped.
/// </summary>
internal sealed class BgrxToRgbConverter : LookupConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int bufferPos, ipos;

        for (int j = 0; j < height; j++)
        {
            // offsets
            bufferPos = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;

            for (int i = 0; i < width; i++)
            {
                byte c0 = buffer[bufferPos++];
                byte c1 = buffer[bufferPos++];
                byte c2 = buffer[bufferPos++];
                bufferPos++;

                // The third source byte indexes the first section of each sum. The shift by 16
                // keeps only the integer part, so the table entries carry a 2^16 scale.
                image[ipos++] = (byte)((LookupTable[c2] + LookupTable[c1 + 256] + LookupTable[c0 + 512]) >> 16);
                image[ipos++] = (byte)((LookupTable[c2 + 768] + LookupTable[c1 + 1024] + LookupTable[c0 + 1280]) >> 16);
                image[ipos++] = (byte)((LookupTable[c2 + 1280] + LookupTable[c1 + 1536] + LookupTable[c0 + 1792]) >> 16);
            }
        }
    }
}
