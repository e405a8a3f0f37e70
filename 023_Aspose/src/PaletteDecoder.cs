/*
 * Decodes palette-indexed bitmap rows into integer colors. Each row's bytes pass through one
 * shared ByteStreamReader, which is reset at the start of each row, and the first byte of each
 * sample read from it is looked up in the palette.
 */
using System.Collections.Generic;

/// <summary>
/// Reads palette-indexed bitmap rows and maps each index to its palette color.
/// </summary>
internal sealed class PaletteDecoder : PackedBitmapReader
{
    private readonly int[] palette;

    private readonly ByteStreamReader reader;

    public PaletteDecoder(int width, int height, int bitDepth, int[] palette, ImageRegion region, ByteStreamReader reader)
        : base(width, height, bitDepth, region)
    {
        this.palette = palette;
        this.reader = reader;
    }

    protected override void UnpackSamples(object target, ref int index, IList<byte> data, int offset, int length, int count)
    {
        int[] pixels = (int[])target;
        for (int i = 0; i < count; i++)
        {
            byte[] sample = reader.ReadSample(data, ref offset);
            // Only the sample's first byte is used as the index, so it must be below the palette
            // length or the lookup throws.
            pixels[index++] = palette[sample[0]];
        }
    }

    protected override void BeginRow()
    {
        // Clears reader state left from the previous row.
        reader.Reset();
    }

    protected override void UnpackRowBytes(IList<byte> data, int offset, int length, int count)
    {
        reader.ReadRow(data, offset, length, count);
    }
}
