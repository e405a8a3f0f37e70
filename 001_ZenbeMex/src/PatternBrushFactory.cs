/*
 * Turns an 8-row bit pattern into a brush: a null or all-255 pattern gives a solid foreground, all
 * zeros give a solid background, and anything else gives a tiled texture from an 8x8 PNG image.
 */
using System.Drawing.Drawing2D;
using System.IO;

internal static class PatternBrushFactory
{
    public static AnchorResult CreatePatternBrush(byte[] pattern, ColorValue background, ColorValue foreground)
    {
        // An empty array also passes the all-255 test, so it yields the foreground.
        if (pattern == null || AllBytesEqual(pattern, 255))
            return new ShadingEffect(foreground);

        if (AllBytesEqual(pattern, 0))
            return new ShadingEffect(background);

        return new TextureBrush(CreatePatternImage(pattern, background, foreground), WrapMode.Tile);
    }

    private static byte[] CreatePatternImage(byte[] pattern, ColorValue background, ColorValue foreground)
    {
        using (Bitmap2 bitmap = new Bitmap2(8, 8))
        {
            for (int row = 0; row < 8; row++)
            {
                for (int column = 0; column < 8; column++)
                {
                    // Bit 7 of each row byte is column 0; e.g. a first byte of 0x80 colors only
                    // pixel (0, 0) with the foreground. At least 8 bytes are needed.
                    ColorValue color = (pattern[row] & (128 >> column)) > 0 ? foreground : background;
                    bitmap.SetPixel(column, row, color);
                }
            }

            MemoryStream stream = new MemoryStream();
            bitmap.Save(stream, BlockKind3.Png);
            return StreamHelper2.ReadAllBytes(stream);
        }
    }

    private static bool AllBytesEqual(byte[] data, byte value)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i] != value)
                return false;
        }
        return true;
    }
}
