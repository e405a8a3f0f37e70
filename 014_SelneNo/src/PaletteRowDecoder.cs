/*
 * Expands packed palette indexes into int pixels through a table that maps each source byte value
 * to the pixels it holds.
 */
using System;
using SelneNo;

/// <summary>
/// Expands packed palette indexes into pixels using a per-byte lookup
/// </summary>
internal sealed class PaletteRowDecoder : PackedPixelReader
{
    private readonly int[][] pixelsByByte;

    public PaletteRowDecoder(int width, int height, int bitsPerPixel, int[][] pixelsByByte, Rectangle bounds)
        : base(width, height, bitsPerPixel, bounds)
    {
        this.pixelsByByte = pixelsByByte;
    }

    protected override void CopyPixels(object destination, ref int destinationIndex, byte[] source, int sourceIndex, int bitOffset, int count)
    {
        int[] pixels = destination as int[];
        int step = this.GetLevel();
        int bitsPerPixel = this.BitsPerPixel();
        // Pixels of up to 8 bits are unpacked within a byte; a wider pixel counts as one whole
        // unit.
        int bitsPerUnit = bitsPerPixel <= 8 ? 8 : bitsPerPixel;
        int copied = 0;
        while (copied < count)
        {
            int pixelIndex = bitOffset / bitsPerPixel;
            // With 2 bits per pixel and bitOffset 4, pixelIndex is 2 and 2 pixels remain in the
            // byte, read from that byte's table row.
            int available = (bitsPerUnit - bitOffset) / bitsPerPixel;
            int portion = Math.Min(count - copied, available);
            int[] decoded = this.pixelsByByte[source[sourceIndex]];
            for (int i = 0; i < portion; i++, copied++)
            {
                pixels[destinationIndex++] = decoded[pixelIndex++];
            }

            bitOffset += portion * bitsPerPixel;
            // Once a unit is used up, the bit offset resets and the source advances by the level
            // step rather than by one.
            if (bitOffset == bitsPerUnit)
            {
                bitOffset = 0;
                sourceIndex += step;
            }
        }
    }
}
