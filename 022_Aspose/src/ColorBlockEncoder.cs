/*
 * Encodes a block of up to sixteen pixels as two 16-bit endpoint values from
 * ColorConverter4.ColorToRgb565, followed by a 32-bit word of 2-bit palette indices. BuildPalette
 * picks the endpoints from the block's pixels and gets two more colors from ColorInterpolator.qhq.
 * BuildIndices then maps each pixel to the nearest of the four palette entries. CollectPixels and
 * BuildIndices visit the same sixteen positions and both skip those at or past bounds.Width or
 * bounds.Height, so edge blocks encode only the pixels that exist.
 */
using Aspose.PSD;
using System;
using System.Collections.Generic;

internal static class ColorBlockEncoder {
    public static void WriteBlock(BufferCursor cursor, int blockX, int blockY, Rectangle bounds, int[] pixels) {
        if (cursor == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109623234));
        }
        if (pixels == null) {
            throw new ArgumentNullException(StringTable.DecodeString(2109623241));
        }
        // The palette must be built before the indices, and its first two entries are exactly the
        // two values written next.
        Color[] palette = BuildPalette(blockX, blockY, bounds, pixels);
        int indices = BuildIndices(blockX, blockY, bounds, pixels, palette);
        cursor.WriteUInt16(ColorConverter4.ColorToRgb565(palette[0]));
        cursor.WriteUInt16(ColorConverter4.ColorToRgb565(palette[1]));
        cursor.WriteInt32(indices);
    }
    private static Color[] BuildPalette(int blockX, int blockY, Rectangle bounds, int[] pixels) {
        ushort first;
        ushort last;
        List<int> blockPixels = CollectPixels(blockX, blockY, bounds, pixels);
        // A pixel whose packed value is 0 marks the block as having transparency and flips the
        // endpoint order: with such a pixel the smaller 16-bit value goes first, without one the
        // larger goes first, and qhq receives the same flag.
        bool hasTransparent = blockPixels.Contains(0);
        GetEndpoints(blockPixels, out first, out last);
        ushort low = Math.Min(first, last);
        ushort high = Math.Max(first, last);
        first = (hasTransparent ? low : high);
        last = (hasTransparent ? high : low);
        Color color0 = ColorConverter4.Rgb565ToColor(first);
        Color color1 = ColorConverter4.Rgb565ToColor(last);
        Color color2;
        Color color3;
        ColorInterpolator.qhq(hasTransparent, color0, color1, out color2, out color3);
        return new Color[4] {
            color0,
            color1,
            color2,
            color3
        };
    }
    /// <summary>
    /// Pixel i's index goes in bits 2i and 2i+1, so pixel 5 with nearest entry 3 sets bits 10 and
    /// 11; skipped positions keep 0, which selects palette entry 0.
    /// </summary>
    private static int BuildIndices(int blockX, int blockY, Rectangle bounds, int[] pixels, Color[] palette) {
        int indices = 0;
        for (int i = 0; i < 16; i++) {
            System.Drawing.Point point = PointHelper.aele(blockX, blockY, i);
            if (point.X < bounds.Width && point.Y < bounds.Height) {
                int index = PointHelper.aele(point, bounds.Width);
                Color color = ColorConverter4.ArgbToColor(pixels[index]);
                int nearest = FindNearest(palette, color);
                indices |= nearest << i * 2;
            }
        }
        return indices;
    }
    private static List<int> CollectPixels(int blockX, int blockY, Rectangle bounds, int[] pixels) {
        List<int> list = new List<int>();
        for (int i = 0; i < 16; i++) {
            System.Drawing.Point point = PointHelper.aele(blockX, blockY, i);
            if (point.X < bounds.Width && point.Y < bounds.Height) {
                int index = PointHelper.aele(point, bounds.Width);
                list.Add(pixels[index]);
            }
        }
        return list;
    }
    /// <summary>
    /// Sorts the list in place by signed packed value and converts the smallest and largest values,
    /// so the endpoints are those two extremes rather than a fitted pair. An empty list, when no
    /// position of the block is inside bounds, makes pixels[0] throw.
    /// </summary>
    private static void GetEndpoints(List<int> pixels, out ushort first, out ushort last) {
        pixels.Sort();
        first = ColorConverter4.ColorToRgb565(ColorConverter4.ArgbToColor(pixels[0]));
        last = ColorConverter4.ColorToRgb565(ColorConverter4.ArgbToColor(pixels[pixels.Count - 1]));
    }
    /// <summary>
    /// Strict less-than keeps the earliest entry when squared distances tie.
    /// </summary>
    private static int FindNearest(Color[] palette, Color color) {
        int bestDistance = int.MaxValue;
        int result = -1;
        for (int i = 0; i < palette.Length; i++) {
            int distance = ColorConverter4.ColorDistanceSquared(color, palette[i]);
            if (distance < bestDistance) {
                result = i;
                bestDistance = distance;
            }
        }
        return result;
    }
}
