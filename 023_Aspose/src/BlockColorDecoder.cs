/*
 * Decodes one compressed block of 16 pixels from a byte cursor into an ARGB array. Two RGB565
 * endpoints and two blended colors form a four-entry palette, and a 32-bit word gives each pixel a
 * 2-bit palette index.
 */
using System;

internal static class BlockColorDecoder
{
    public static void DecodeBlock(ByteCursor cursor, int blockX, int blockY, ImageRegion region,
        int[] destination)
    {
        if (cursor == null)
            throw new ArgumentNullException(nameof(cursor));
        if (destination == null)
            throw new ArgumentNullException(nameof(destination));
        var colors = ColorTable(cursor);
        // The palette has to be read before the index word, because that is the order of the bytes
        // in the block.
        var indices = IndexTable(cursor);
        for (var i = 0; i < 16; i++)
        {
            var p = TileMath.ToPoint(blockX, blockY, i);
            // Pixels at or past region.c() or region.t() are skipped, but a block on a partial
            // edge still consumes all of its bytes.
            if (p.X < region.c() && p.Y < region.t())
            {
                var index = indices[i];
                var color = colors[index];
                var offset = TileMath.ToLinearIndex(p, region.c());
                destination[offset] = ColorConverter.ToArgb(color);
            }
        }
    }

    private static Color2[] ColorTable(ByteCursor cursor)
    {
        var first = cursor.ReadUInt16();
        var second = cursor.ReadUInt16();
        var color0 = ColorConverter.FromRgb565(first);
        var color1 = ColorConverter.FromRgb565(second);
        Color2 color2, color3;
        // The blend mode is chosen by comparing the two raw values, not the decoded colors.
        ColorBlender.BlendColors(first < second, color0, color1, out color2, out color3);
        return new[] { color0, color1, color2, color3 };
    }

    private static int[] IndexTable(ByteCursor cursor)
    {
        var bits = cursor.ReadInt32();
        var indices = new int[16];
        for (var i = 0; i < indices.Length; i++)
            indices[i] = bits >> 2 * i & 3;
        return indices;
    }
}
