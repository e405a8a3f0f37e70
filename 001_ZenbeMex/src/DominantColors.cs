/*
 * Summarizes a bitmap by a single colour. DominantColor counts exact ARGB values and returns the
 * most frequent one; AverageColor averages each row and then averages the row results. Both first
 * copy the whole bitmap into a same-sized Bitmap2, read pixels through the buffer from efjp, call
 * Commit on it in a finally block and dispose the copy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

internal static class DominantColors
{
    public static Color DominantColor(Bitmap2 bitmap)
    {
        if (bitmap == null)
            throw new ArgumentNullException(jqq.cgza(1246909886));

        int height = bitmap.bhum();
        int width = bitmap.bhul();
        int length = height * width;
        // Zero width or zero height returns Color.Empty before any copy is made.
        if (length == 0)
            return Color.Empty;

        Dictionary<Color, int> dictionary = new Dictionary<Color, int>();
        Bitmap2 copy = new Bitmap2(bitmap.bhul(), bitmap.bhum());
        try
        {
            Rectangle bounds = bitmap.efji();
            bitmap.efjc(bounds, copy, bounds);
            BitmapPixelBuffer buffer = null;
            try
            {
                buffer = copy.efjp();

                int pixelCount = copy.bhul() * copy.bhum();
                for (int i = 0; i < pixelCount; i++)
                {
                    Color color = Color.FromArgb(buffer.GetAlpha(i), buffer.GetRed(i), buffer.GetGreen(i), buffer.GetBlue(i));
                    if (dictionary.TryGetValue(color, out int value))
                    {
                        dictionary[color] = ++value;
                    }
                    else
                    {
                        dictionary[color] = 1;
                    }
                }
            }
            finally
            {
                buffer?.Commit();
            }

            // Among colours tied for the highest count, the winner depends on the dictionary's
            // enumeration order, since OrderByDescending keeps that order for equal keys.
            Color[] array = (from rec in dictionary.OrderByDescending((KeyValuePair<Color, int> r) => r.Value).Take(1)
                select rec.Key).ToArray();
            if (array.Length == 0)
                return Color.Empty;

            return array[0];
        }
        finally
        {
            ((IDisposable) copy)?.Dispose();
        }
    }

    /// <summary>
    /// Each row average is truncated before the rows are averaged, so the result can fall slightly
    /// below the exact mean: row averages 10 and 11 give 10.
    /// </summary>
    public static Color AverageColor(Bitmap2 bitmap)
    {
        Bitmap2 copy = new Bitmap2(bitmap.bhul(), bitmap.bhum());
        try
        {
            Rectangle bounds = bitmap.efji();
            bitmap.efjc(bounds, copy, bounds);
            BitmapPixelBuffer buffer = null;
            try
            {
                buffer = copy.efjp();

                // The row and column lists are disposed by the using blocks; the column slice is
                // refilled for every row.
                using (PixelList<Color> rows = ItemProvider<Color>.GetEmpty().GetItemAt(bitmap.bhum()))
                {
                    ArrayRange<Color> range = rows.avqj();
                    ArraySlice<Color> rowSlice = range.abrq();
                    ArraySlice<Color> rowColors = rowSlice.eney(0, bitmap.bhum());
                    using (PixelList<Color> columns = ItemProvider<Color>.GetEmpty().GetItemAt(bitmap.bhul()))
                    {
                        range = columns.avqj();
                        ArraySlice<Color> columnColors = range.abrq().eney(0, bitmap.bhul());
                        // Pixel index i*width + j treats the buffer as rows laid end to end with
                        // no gaps.
                        for (int i = 0; i < bitmap.bhum(); i++)
                        {
                            for (int j = 0; j < bitmap.bhul(); j++)
                            {
                                int num = i * bitmap.bhul() + j;
                                columnColors[j] = Color.FromArgb(buffer.GetAlpha(num), buffer.GetRed(num), buffer.GetGreen(num), buffer.GetBlue(num));
                            }

                            Color rowColor = AverageColor(columnColors);
                            rowColors[i] = rowColor;
                        }

                        return AverageColor(rowColors);
                    }
                }
            }
            finally
            {
                buffer?.Commit();
            }
        }
        finally
        {
            ((IDisposable) copy)?.Dispose();
        }
    }

    /// <summary>
    /// Sums are kept in long and divided by the count, so each quotient stays within 0..255 and the
    /// byte cast does not wrap; the enen check runs before any division.
    /// </summary>
    private static Color AverageColor(ArraySlice<Color> colors)
    {
        if (colors.enen())
            return Color.Empty;

        long red = (long)0;
        long green = (long)0;
        long blue = (long)0;
        long alpha = (long)0;
        ArraySlice<Color> slice = colors;
        for (int i = 0; i < slice.GetLength(); i++)
        {
            Color color = slice[i];
            red += color.R;
            green += color.G;
            blue += color.B;
            alpha += color.A;
        }

        return Color.FromArgb((int)(byte)(alpha / colors.GetLength()), (int)(byte)(red / colors.GetLength()), (int)(byte)(green / colors.GetLength()), (int)(byte)(blue / colors.GetLength()));
    }
}
