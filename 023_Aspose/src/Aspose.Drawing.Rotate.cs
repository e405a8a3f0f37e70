/*
 * Inverts pixel bytes in place: every component byte of each of count pixels becomes 255 minus
 * itself, and the shared offset then advances by count.
 */
using System;

internal sealed class ByteInvertFilter : AdvancerBase
{
    private readonly int comp;
    /// <summary>
    /// Integer division gives the bytes per pixel, so 24 becomes 3 and 32 becomes 4.
    /// </summary>
    public ByteInvertFilter(int bitsPerPixel, int bufferTotalSize, int sRGBOffset, ImageRegion area)
        : base(bitsPerPixel, bufferTotalSize, sRGBOffset, area) { this.comp = bitsPerPixel / 8; }

    protected override void InvertBytes(ref int offset, System.Collections.Generic.IList<Byte> buffer, int startOffset, int stride, int count)
    {
        for (int w = 0; w < count; w++)
        {
            for (int j = 0; j < comp; j++)
            {
                buffer[startOffset + j] = (byte)(255 - buffer[startOffset + j]);
            }
            startOffset += comp;
        }
        offset += count;
    }

}
