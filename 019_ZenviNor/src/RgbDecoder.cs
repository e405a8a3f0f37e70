/*
 * Turns a rendered rectangle into three byte planes: luma, blue chroma and red chroma, in that
 * order. Each int from RenderIndices is unpacked as red in bits 16–23, green in bits 8–15 and blue
 * in bits 0–7, then converted with full-range YCbCr coefficients.
 */
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.Common;
using ZenviNor.FileFormats.Gif.Blocks;
using ZenviNor.FileFormats.Jpeg2000;
using ZenviNor.FileFormats.Jpeg2000.MarkerSegments;
using ZenviNor.FileFormats.Jpeg2000.MarkerSegments.ComponentCodingSegments;
using ZenviNor.FileFormats.Jpeg2000.MarkerSegments.FinalTilePart;
using ZenviNor.FileFormats.Jpeg2000.MarkerSegments.ImageAndTileSegments;
using ZenviNor.FileFormats.Jpeg2000.MarkerSegments.QuantizationSegments;
using ZenviNor.FileFormats.Jpeg2000.Structs;
using ZenviNor.FileFormats.Jpeg2000.Structures;

internal sealed class RgbDecoder : PageRenderer2
{
    protected override List<byte[]> RenderPages(Rectangle rectangle)
    {
        var pixels = RenderIndices(rectangle);
        var size = rectangle.Width * rectangle.Height;
        var luma = new byte[size];
        var blueChroma = new byte[size];
        var redChroma = new byte[size];
        for (var index = 0; index < pixels.Length; index++)
        {
            aypu(pixels[index], out var y, out var cb, out var cr);
            luma[index] = y;
            blueChroma[index] = cb;
            redChroma[index] = cr;
        }

        return new List<byte[]> { luma, blueChroma, redChroma };
    }

    /// <summary>
    /// To covert comp to ycbcr
    /// </summary>
    private static void aypu(int color, out byte y, out byte cb, out byte cr)
    {
        // Each byte cast keeps only the low eight bits of the shifted value, so bits above 23 are
        // ignored.
        var red = (byte)(color >> 16);
        var green = (byte)(color >> 8);
        var blue = (byte)color;
        // Double-to-byte casts truncate rather than round. Black gives Y 0, Cb 128 and Cr 128,
        // while pure red gives Y 76 (from 76.245), Cb 84 (from 84.98) and Cr 255 (from 255.5).
        y = (byte)(0.299 * red + 0.587 * green + 0.114 * blue);
        cb = (byte)(-0.1687 * red - 0.3313 * green + 0.5 * blue + 128);
        cr = (byte)(0.5 * red - 0.4187 * green - 0.0813 * blue + 128);
    }
}
