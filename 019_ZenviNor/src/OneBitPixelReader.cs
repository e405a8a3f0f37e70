/*
 * Expands packed one-bit pixel data into 32-bit ARGB values. The constructor picks two colours,
 * white and black with the given alpha, moved to the nearest palette entries when a non-empty
 * palette is given. It builds a 256-entry table that maps each byte to its eight pixel colours,
 * and GetPixels copies runs from that table for each row of the requested rectangle.
 */
using System;
using System.Text;
using ZenviNor;

internal sealed class OneBitPixelReader
{
    private static readonly byte[] bitMasks;

    private readonly int[][] lookup;

    private readonly byte[] data;

    private readonly int width;

    public OneBitPixelReader(byte alpha, byte[] pixelData, Rectangle bounds, IColorPalette palette)
    {
        if (pixelData == null || pixelData.Length == 0)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923750312));
        }
        int[] colors = CreateColors(alpha, palette);
        lookup = BuildLookup(colors);
        data = pixelData;
        width = bounds.Width;
    }

    public int GetPixel(int x, int y)
    {
        return GetPixels(new Rectangle(x, y, 1, 1))[0];
    }

    public int[] GetPixels(Rectangle recordBounds)
    {
        int columns = recordBounds.Right - recordBounds.Left;
        int resultStride = recordBounds.Width;
        int[] pixels = new int[recordBounds.Width * recordBounds.Height];
        int resultPointer = 0;
        for (int i = recordBounds.Top; i < recordBounds.Bottom; i++)
        {
            int resultPointerTemp = resultPointer;
            // Rows are not byte-aligned: pixel (x, y) is bit y * width + x. With width 10, row 1
            // and left 3 that is bit 13, so the copy starts in byte 1 at table entry 5 and then
            // takes whole bytes.
            int toNextLine = i * width + recordBounds.Left;
            int subline = toNextLine % 8;
            int remainedCols = columns;
            // The first run stops at the end of the byte or at the right edge of the rectangle,
            // whichever comes first.
            int toDraw = System.Math.Min(8 - subline, remainedCols);
            int recordIndex = toNextLine / 8;
            while (toDraw > 0)
            {
                Array.Copy(lookup[data[recordIndex]], subline, pixels, resultPointerTemp, toDraw);
                resultPointerTemp += toDraw;
                remainedCols -= toDraw;
                subline = 0;
                recordIndex++;
                toDraw = System.Math.Min(8, remainedCols);
            }

            resultPointer += resultStride;
        }

        return pixels;
    }

    private static int[] CreateColors(byte alpha, IColorPalette colors)
    {
        int dkBg = alpha << 24 | ColorUtilities.GetWhiteArgb() & 16777215;
        int dkBg2 = alpha << 24 | ColorUtilities.GetBlackArgb() & 16777215;
        if (colors != null && colors.EntriesCount != 0)
        {
            dkBg = colors.GetArgb32Color(colors.GetNearestColorIndex(dkBg));
            dkBg2 = colors.GetArgb32Color(colors.GetNearestColorIndex(dkBg2));
        }

        // Equal colours, for example when the palette maps both to one entry, would make the two
        // bit values look the same, so this throws.
        if (dkBg == dkBg2)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923418152), ResourceStrings2.GetString(-923750355));
        }

        return new int[2] { dkBg, dkBg2 };
    }

    private static int[][] BuildLookup(int[] colors)
    {
        int[][] array = new int[256][];
        for (int i = 0; i < 256; i++)
        {
            array[i] = new int[8];
            for (int j = 0; j < 8; j++)
            {
                // Bit j of the byte, lowest bit first, picks colour 0 or 1 for pixel j; the index
                // stays 0 or 1 only if bitMasks[j] selects bit j alone.
                array[i][j] = colors[(i & bitMasks[j]) >> j];
            }
        }

        return array;
    }
}
