/*
 * Encodes one 4x4 block of pixels into two RGB565 endpoint colors followed by a 32-bit word of
 * 2-bit palette indices. WriteBlock first builds a four-entry palette from the lowest and highest
 * packed ARGB values among the block's cells, then maps every cell to its nearest palette entry.
 * Both passes use the same 16-cell walk and skip cells whose coordinates fall outside the
 * boundary's width or height, so those cells keep index 0. A cell whose ARGB value is 0 switches
 * the palette into its transparent ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenviNor;

internal static class BlockColorEncoder
{
    public static void WriteBlock(
        BufferCursor data,
        int width,
        int height,
        Rectangle boundary,
        int[] rgb)
    {
        if (data == null)
            throw new ArgumentNullException("data");
        if (rgb == null)
            throw new ArgumentNullException("rgb");
        // The palette must exist before the indices, since each index names one of its four
        // entries.
        var colors = BlockColorEncoder.ComputePalette(width, height, boundary, rgb);
        var mapping = BlockColorEncoder.ComputeIndices(width, height, boundary, rgb, colors);
        // Only the two endpoints are stored; the other two entries are derived from them by the
        // blend step.
        data.WriteUInt16(ColorConverter8.ColorToRgb565(colors[0]));
        data.WriteUInt16(ColorConverter8.ColorToRgb565(colors[1]));
        data.WriteInt32(mapping);
    }

    private static Color[] ComputePalette(
        int width,
        int height,
        Rectangle boundary,
        int[] rgb)
    {
        var codes = BlockColorEncoder.CollectColors(width, height, boundary, rgb);
        // The flag is taken before GetEndpointCodes sorts the list in place.
        var transparent = codes.Contains(0);
        BlockColorEncoder.GetEndpointCodes(codes, out var colorCode1, out var colorCode2);
        var low = Math.Min(colorCode1, colorCode2);
        var high = Math.Max(colorCode1, colorCode2);
        // Endpoint order carries the mode: low code first marks a block with a zero value, high
        // code first marks one without.
        colorCode1 = transparent ? low : high;
        colorCode2 = transparent ? high : low;
        var color1 = ColorConverter8.Rgb565ToColor(colorCode1);
        var color2 = ColorConverter8.Rgb565ToColor(colorCode2);
        // Fills the third and fourth palette entries from the two endpoints and the transparent
        // flag.
        ColorBlender2.Blend(transparent, color1, color2, out var color3, out var color4);
        return new Color[4]{ color1, color2, color3, color4 };
    }

    private static int ComputeIndices(
        int width,
        int height,
        Rectangle boundary,
        int[] rgb,
        Color[] colors)
    {
        var num1 = 0;
        // Each of the 16 cells owns two bits at shift index*2. For example, cell 3 nearest to
        // entry 2 adds 2 << 6 = 0x80, and cell 15 lands in bits 30 and 31.
        for (var index = 0; index < 16; ++index)
        {
            var aggregate = CellIndexHelper.CreateCellPoint(width, height, index);
            if (aggregate.GetX() < boundary.Width && aggregate.GetY() < boundary.Height)
            {
                // Converts the cell point to a row-major offset using the boundary width as the
                // row length.
                var num2 = CellIndexHelper.ToLinearIndex(aggregate, boundary.Width);
                var color = ColorConverter8.ArgbToColor(rgb[num2]);
                var num3 = BlockColorEncoder.FindNearestColor(colors, color);
                num1 |= num3 << index * 2;
            }
        }

        return num1;
    }

    private static System.Collections.Generic.List<int> CollectColors(
        int width,
        int height,
        Rectangle boundary,
        int[] rgb)
    {
        var collection = new System.Collections.Generic.List<int>();
        // Needs at least one cell inside the boundary; an empty list makes codes[0] in
        // GetEndpointCodes throw.
        for (var index = 0; index < 16; ++index)
        {
            var aggregate = CellIndexHelper.CreateCellPoint(width, height, index);
            if (aggregate.GetX() < boundary.Width && aggregate.GetY() < boundary.Height)
            {
                var index1 = CellIndexHelper.ToLinearIndex(aggregate, boundary.Width);
                collection.Add(rgb[index1]);
            }
        }

        return collection;
    }

    private static void GetEndpointCodes(
        System.Collections.Generic.List<int> codes,
        out ushort colorCode1,
        out ushort colorCode2)
    {
        // Sorting by integer value picks the extremes of the packed ARGB numbers, not of
        // brightness.
        codes.Sort();
        colorCode1 = ColorConverter8.ColorToRgb565(ColorConverter8.ArgbToColor(codes[0]));
        colorCode2 = ColorConverter8.ColorToRgb565(ColorConverter8.ArgbToColor(codes[codes.Count - 1]));
    }

    private static int FindNearestColor(Color[] colors, Color color)
    {
        var val1 = int.MaxValue;
        var num = -1;
        for (var index = 0; index < colors.Length; ++index)
        {
            var val2 = ColorConverter8.ColorDistanceSquared(color, colors[index]);
            // Strict less-than keeps the earliest entry on ties, so equal distances resolve to the
            // lower index.
            if (val2 < val1)
            {
                num = index;
                val1 = val2;
            }
        }

        return num;
    }
}
