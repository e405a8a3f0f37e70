/*
 * Reads a packed one-bit-per-pixel buffer as ARGB ints. The constructor picks two distinct colors
 * and builds a table of the eight colors for every byte value. ReadRow can therefore copy whole
 * runs from the table instead of testing bits, and GetValue reads a 1x1 rectangle.
 */
using System;
using SelneNo;

internal sealed class PixelBufferReader {
    public PixelBufferReader(byte alpha, byte[] array, Rectangle bounds, IColorPalette palette) {
        if (array == null || array.Length == 0) {
            throw new ArgumentNullException(StringTable.GetString(1522778275));
        }

        var array2 = BuildColors(alpha, palette);
        lookup = BuildLookup(array2);
        data = array;
        width = bounds.Width;
    }

    public int GetValue(int x, int y) {
        return ReadRow(new Rectangle(x, y, 1, 1))[0];
    }

    public int[] ReadRow(Rectangle r) {
        var rowWidth = r.Width;
        var array = new int[r.Width * r.Height];
        var num = 0;
        // Rows are width bits apart with no padding, and bit 0 of each byte is the leftmost pixel.
        // Example: with width 10 and rectangle (3,1,5,1), bit 13 is bit 5 of byte 1, so three
        // pixels come from byte 1 and two from byte 2.
        var num2 = r.Left + r.Top * width;
        for (var i = 0; i < r.Height; i++) {
            var num3 = num;
            var num4 = num2 % 8;
            var num5 = rowWidth;
            var num6 = Math.Min(8 - num4, num5);
            var num7 = num2 / 8;
            while (num6 > 0) {
                System.Array.Copy(lookup[data[num7]], num4, array, num3, num6);
                num3 += num6;
                num5 -= num6;
                num4 = 0;
                num7++;
                num6 = Math.Min(8, num5);
            }

            num += rowWidth;
            num2 += width;
        }

        return array;
    }

    /// <summary>
    /// Index 0 is white and index 1 is black, both with the given alpha. A non-empty palette snaps
    /// each to its nearest entry, and if both snap to the same color the first and last entries are
    /// used instead. Colors that are still equal throw ArgumentException.
    /// </summary>
    private static int[] BuildColors(byte alpha, IColorPalette palette) {
        var num = (alpha << 24) | (ColorUtils.GetWhiteArgb() & 16777215);
        var num2 = (alpha << 24) | (ColorUtils.GetBlackArgb() & 16777215);
        if (palette != null && palette.EntriesCount != 0) {
            num = palette.GetArgb32Color(palette.GetNearestColorIndex(num));
            num2 = palette.GetArgb32Color(palette.GetNearestColorIndex(num2));
            if (num2 == num) {
                num = palette.GetArgb32Color(0);
                num2 = palette.GetArgb32Color(palette.EntriesCount - 1);
            }
        }

        if (num == num2) {
            throw new ArgumentException(StringTable.GetString(1522778260), StringTable.GetString(1522778983));
        }

        return new[] { num, num2 };
    }

    private static int[][] BuildLookup(int[] array) {
        var array2 = new int[256][];
        for (var i = 0; i < 256; i++) {
            array2[i] = new int[8];
            for (var j = 0; j < 8; j++) {
                // The shift leaves 0 or 1 for bit j. Example: byte 5 gives colors 1, 0, 1 and then
                // 0 for the remaining bits.
                array2[i][j] = array[(i & bitMasks[j]) >> j];
            }
        }

        return array2;
    }

    private static readonly byte[] bitMasks = { 1, 2, 4, 8, 16, 32, 64, 128 };

    private readonly int[][] lookup;

    private readonly byte[] data;

    private readonly int width;
}
