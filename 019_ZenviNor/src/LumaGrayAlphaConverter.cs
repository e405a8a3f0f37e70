/*
 * Turns rows of three-byte pixels, read as blue, green, red, into two-byte gray-plus-opaque-alpha
 * pixels, stepping source rows by axfz and destination rows by destinationStride.
 */
using System;

internal sealed class LumaGrayAlphaConverter : PixelConverter
{
    public LumaGrayAlphaConverter()
    {
    }

    protected override void __n99bc78803c6204bdee9460bf(byte[] source, Int32 sourceOffset, Int32 sourceLength, Int32 width, Int32 height, byte[] destination, Int32 destinationOffset, Int32 destinationStride)
    {
        for (Int32 row = 0; row < height; row++)
        {
            Int32 rowStart = sourceOffset + axfz * row;
            Int32 target = row * destinationStride + destinationOffset;

            Int32 position = rowStart;
            for (Int32 column = 0; column < width; column++)
            {
                byte blue = source[position++];
                byte green = source[position++];
                byte red = source[position++];
                // The weights sum to one, so gray stays within 0 to 255; the cast truncates, e.g.
                // pure red 255 gives 54.213, stored as 54.
                destination[target++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                destination[target++] = 255;
            }
        }
    }

}
