/// <summary>
/// Turns bit-plane raster data from a SegmentBuffer into a RasterImage3 whose width comes from the
/// settings and whose height is the row count. Each buffer segment is one row, and each slot in a
/// row holds one bit plane. For every pixel, the bits of all planes at that column form a palette
/// index. The index is looked up in the settings' color table, and the color's components are
/// rescaled to 0–255.
/// </summary>
internal sealed class PlanarImageReader : HandlerFactory5
{
    internal override int GetFormatId()
    {
        return 0;
    }
    
    protected override Canvas2 __nbf22d352ad9ca62eb44abbf9(PltPlotSettings settings, SegmentBuffer buffer)
    {
        // Any missing input, an empty buffer, a first row without slot 0, or a non-positive width
        // yields null instead of an image.
        if (settings == null)
        {
            return null;
        }
        if (buffer == null)
        {
            return null;
        }
        int rowCount = buffer.GetSegmentCount();
        if (rowCount <= 0)
        {
            return null;
        }
        SlotPool firstRow = buffer.GetSegment(0);
        if (firstRow == null)
        {
            return null;
        }
        if (firstRow.GetSlot(0) == null)
        {
            return null;
        }
        int width = settings.eqad();
        if (width <= 0)
        {
            return null;
        }
        RasterImage3 image = new RasterImage3(width, rowCount);
        for (int row = 0; row < rowCount; row++)
        {
            SlotPool planes = buffer.GetSegment(row);
            // Each plane's bits are unpacked once per row, on first use, and reused for every
            // column.
            System.Collections.BitArray[] bits = new System.Collections.BitArray[planes.GetCapacity()];
            for (int column = 0; column < width; column++)
            {
                byte index = 0;
                for (int plane = 0; plane < planes.GetCapacity(); plane++)
                {
                    if (bits[plane] == null)
                    {
                        ByteBuffer8 data = planes.GetSlot(plane);
                        if (data == null)
                        {
                            continue;
                        }
                        bits[plane] = new System.Collections.BitArray(data.GetData());
                    }
                    // Bit n of a plane is column n; BitArray built from bytes takes each byte's
                    // lowest bit first. Columns past the end of a plane's data, and planes with no
                    // data, contribute 0.
                    if (bits[plane].Count - 1 >= column && bits[plane][column])
                    {
                        // Plane p supplies bit p of the index: planes 0 and 2 set give 1 + 4 = 5.
                        index = (byte)(index | 1 << plane);
                    }
                }
                TypeDescriptor3 color = settings.ggdt().auay(index);
                // Each component is rescaled linearly so that dywu maps to 0 and dyww to 255,
                // using integer division: 512 with dywu 0 and dyww 1023 gives 130560 / 1023 = 127.
                int red = (color.GetComponentOne() - settings.ggdt().auaq().dlna().dywu()) * 255 / (settings.ggdt().auaq().dlna().dyww() - settings.ggdt().auaq().dlna().dywu());
                int green = (color.GetComponentTwo() - settings.ggdt().auaq().dlnc().dywu()) * 255 / (settings.ggdt().auaq().dlnc().dyww() - settings.ggdt().auaq().dlnc().dywu());
                int blue = (color.GetComponentThree() - settings.ggdt().auaq().dlne().dywu()) * 255 / (settings.ggdt().auaq().dlne().dyww() - settings.ggdt().auaq().dlne().dywu());
                // Both axes are reversed: with width 100 and 50 rows, column 0 of row 0 lands at
                // (99, 49).
                image.SetPixel(width - 1 - column, rowCount - 1 - row, Color2.fgne(red, green, blue));
            }
        }
        return image;
    }
}
