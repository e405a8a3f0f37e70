/*
 * Converts rows of 4-byte source pixels into 3-byte destination pixels, computing each output byte
 * from three entries of the hpp lookup table indexed by the pixel's channel bytes.
 */
using System;

internal sealed class LookupPixelConverter : PixelConverterBase
{
    public LookupPixelConverter()
    {
    }

    protected override void Convert(byte[] source, int sourceOffset, int option, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int y = 0; y < height; y++)
        {
            // Source rows start u bytes apart and destination rows destinationStride bytes apart,
            // so each row is addressed independently of the row before it.
            int rowStart = sourceOffset + u * y;
            int dstIndex = y * destinationStride + destinationOffset;
            int srcIndex = rowStart;
            for (int x = 0; x < width; x++)
            {
                byte blue = source[srcIndex++];
                byte green = source[srcIndex++];
                byte red = source[srcIndex++];
                srcIndex++;
                // Addition binds tighter than >>, so the three table entries are summed before the
                // shift keeps bits 16 and up; each channel indexes its own 256-entry slice of hpp.
                destination[dstIndex++] = (byte)(hpp[(int)red] + hpp[green + 256] + hpp[blue + 512] >> 16);
                destination[dstIndex++] = (byte)(hpp[red + 768] + hpp[green + 1024] + hpp[blue + 1280] >> 16);
                destination[dstIndex++] = (byte)(hpp[red + 1280] + hpp[green + 1536] + hpp[blue + 1792] >> 16);
            }
        }
    }
}
