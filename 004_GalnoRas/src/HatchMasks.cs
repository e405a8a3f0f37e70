/*
 * Turns a hatch style and its two colors into an 8x8 PNG image. A table of 8-byte masks is read
 * once from an embedded resource in the static constructor. CreatePattern takes the style's 8
 * bytes and paints each pixel with one of the two brushes. GetCacheKey builds a string from the
 * same three settings.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// (Internal use only) Builds 8x8 bitmap patterns for hatch brushes.
/// </summary>
internal static class HatchMasks
{
    private static readonly byte[] Masks;
    private static readonly Dictionary<string, byte[]> Cache;
    private static readonly object CacheLock;

    static HatchMasks()
    {
        Cache = new Dictionary<string, byte[]>();
        CacheLock = new object();
        using (Stream stream = EmbeddedResources.GetResourceStream("Aspose.Resources.HatchMasks.dat"))
        {
            // The array takes its size from the resource length, and each style's mask starts at
            // offset style * 8.
            Masks = new byte[(int)stream.Length];
            stream.Read(Masks, 0, Masks.Length);
        }
    }

    private static byte[] CreatePattern(HatchBrushSettings settings)
    {
        byte[] mask = new byte[8];
        // Style 3, for example, copies bytes 24 to 31.
        Array.Copy(Masks, (int)settings.GetHatchStyle() * 8, mask, 0, 8);
        using (BitmapCanvas canvas = new BitmapCanvas(8, 8))
        {
            for (int row = 0; row < 8; row++)
            {
                for (int column = 0; column < 8; column++)
                {
                    // Column 0 tests bit 0x80 and column 7 tests bit 0x01. A set bit paints the
                    // back brush and a clear bit paints the fore brush.
                    ArgbColor3 color = (mask[row] & (128 >> column)) > 0 ? settings.GetBackBrush() : settings.GetForeBrush();
                    // Mask row 0 becomes the bottom pixel row.
                    canvas.SetPixel(column, 7 - row, color);
                }
            }
            MemoryStream stream = new MemoryStream();
            canvas.Save(stream, ImageKind.Png);
            return StreamUtils.ReadAllBytes(stream);
        }
    }

    private static string GetCacheKey(HatchBrushSettings settings)
    {
        // The key is the style name followed by the hex ARGB values, so opaque black adds
        // FF000000.
        return string.Format("{0}{1:X}{2:X}", settings.GetHatchStyle(), settings.GetForeBrush().ToArgb(), settings.GetBackBrush().ToArgb());
    }
}
