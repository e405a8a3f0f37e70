/*
 * Builds an RGB raster from a segment buffer. Each segment is one image row, and its first slot
 * holds packed red, green and blue bytes. The width comes from settings.eqad(). Each channel is
 * stretched to 0-255 using per-channel dywu and dyww values from the settings. Missing settings,
 * segments, a first-row slot, or a non-positive height or width all give null. The result is
 * mirrored both horizontally and vertically.
 */
using ZenviNor;
using ZenviNor.FileFormats.Ps;

internal sealed class RgbImageFactory : HandlerFactory5
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetFormatId()
    {
        return 3;
    }

    protected override Canvas2 __nbf22d352ad9ca62eb44abbf9(PltPlotSettings settings, SegmentBuffer segments)
    {
        if (settings == null)
        {
            return null;
        }
        if (segments == null)
        {
            return null;
        }
        int height = segments.GetSegmentCount();
        if (height <= 0)
        {
            return null;
        }
        SlotPool firstRow = segments.GetSegment(0);
        if (firstRow == null)
        {
            return null;
        }
        // Only the first row's slot is checked here. A later row with a null slot is skipped, and
        // its pixels are never set.
        if (firstRow.GetSlot(0) == null)
        {
            return null;
        }
        int width = settings.eqad();
        if (width <= 0)
        {
            return null;
        }
        RasterImage3 image = new RasterImage3(width, height);
        for (int i = 0; i < height; i++)
        {
            ByteBuffer8 row = segments.GetSegment(i).GetSlot(0);
            if (row != null)
            {
                for (int x = 0; x < width; x++)
                {
                    byte red = 0;
                    byte green = 0;
                    byte blue = 0;
                    for (int j = 0; j < 3; j++)
                    {
                        // Pixel x uses bytes 3x, 3x+1 and 3x+2. If the row is shorter, the missing
                        // channels stay at 0.
                        if (row.GetData().Length - 1 >= 3 * x + j)
                        {
                            switch (j)
                            {
                                case 0:
                                    red = row.GetData()[3 * x + j];
                                    break;
                                case 1:
                                    green = row.GetData()[3 * x + j];
                                    break;
                                case 2:
                                    blue = row.GetData()[3 * x + j];
                                    break;
                            }
                        }
                    }
                    // With dywu 16 and dyww 235, a byte of 16 gives 0 and 235 gives (219*255)/219
                    // = 255, using integer division. With 0 and 255, bytes pass through unchanged.
                    int redValue = (red - settings.ggdt().auaq().dlna().dywu()) * 255 / (settings.ggdt().auaq().dlna().dyww() - settings.ggdt().auaq().dlna().dywu());
                    int greenValue = (green - settings.ggdt().auaq().dlnc().dywu()) * 255 / (settings.ggdt().auaq().dlnc().dyww() - settings.ggdt().auaq().dlnc().dywu());
                    int blueValue = (blue - settings.ggdt().auaq().dlne().dywu()) * 255 / (settings.ggdt().auaq().dlne().dyww() - settings.ggdt().auaq().dlne().dywu());
                    // Pixel (x, i) is written to (width-1-x, height-1-i), so row 0 lands at the
                    // bottom and column 0 at the right.
                    image.SetPixel(width - 1 - x, height - 1 - i, Color2.fgne(redValue, greenValue, blueValue));
                }
            }
        }
        return image;
    }
}
