/*
 * Holds static helpers for text lines and raster bounds. TrimTrailingSegments drops blank trailing
 * lines, using IsBlankSegment as its test. MeasureTextBounds renders text into a temporary image
 * sized from the measured text. It then passes that image to GetContentBounds, which runs a
 * RasterRowReader over the image with a background colour and turns the reader's row and column
 * results into a rectangle.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Brushes;

/// <summary>
/// Defines <see cref="BoundsHelper" />
/// </summary>
[Tag]
internal sealed class BoundsHelper
{
    public static List<LineLayout> TrimTrailingSegments(List<LineLayout> lines)
    {
        // The input list is copied, so the caller's list is left unchanged. The loop stops at
        // index 1, so the first line is never removed: [A, blank, blank] becomes [A], and [blank]
        // stays [blank].
        List<LineLayout> result = new List<LineLayout>(lines);
        for (int index = lines.Count - 1; index > 0; index--)
        {
            if (!IsBlankSegment(lines[index]))
            {
                break;
            }

            result.RemoveAt(index);
        }

        return result;
    }

    public static bool IsBlankSegment(LineLayout line)
    {
        string text = line.GetText();
        // A line counts as blank when its text equals one of four decoded strings or the single
        // control character U+0003.
        if (text == StringDecoder.DecodeString(312691584)
            || text == StringDecoder.DecodeString(312691213)
            || text == StringDecoder.DecodeString(312691227)
            || text == StringDecoder.DecodeString(312691327))
        {
            return true;
        }

        return text == "\u0003";
    }

    public static Rectangle GetContentBounds(RasterImage image, Color background)
    {
        RasterRowReader reader = new RasterRowReader(image, background.ToArgb());
        TileProcessor.Process(image.Bounds, reader, null);
        bool found = reader.CanApply();
        // When the reader finds nothing, the rectangle runs from (0, 0) to the image's Right and
        // Bottom. Width and height are always right - left and bottom - top.
        int top = found ? reader.GetCurrentRow() : 0;
        int left = found ? reader.GetCurrentColumn() : 0;
        int bottom = found ? reader.GetRasterRow() : image.Bounds.Bottom;
        int right = found ? reader.GetRasterColumn() : image.Bounds.Right;
        return new Rectangle(left, top, right - left, bottom - top);
    }

    public static Rectangle MeasureTextBounds(string text, Font font)
    {
        SizeF size = Graphics.cwdg(font, text);
        // Each dimension is clamped to at least 1, so empty text still yields a valid 1×1 image.
        int width = Math.Max(1, Convert.ToInt32(size.Width));
        int height = Math.Max(1, Convert.ToInt32(size.Height));
        using (CachedRasterImage2 image = new CachedRasterImage2(null, width, height))
        {
            Graphics graphics = new Graphics(image);
            graphics.Clear(Color.Transparent);
            graphics.cwdh(text, font, new SolidBrush(Color.Red), 0f, 0f);
            // The transparent colour used to clear the image is the same colour passed as the
            // background.
            return GetContentBounds(image, Color.Transparent);
        }
    }
}
