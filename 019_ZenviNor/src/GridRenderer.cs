/// <summary>
/// Turns a segment buffer into an image with one row per segment and one column per sample. It
/// takes red, green and blue from channel slots 1, 2 and 3, stretches each to 0..255 using the
/// header's colour ranges, and writes each pixel mirrored on both axes.
/// </summary>
internal sealed class GridRenderer : HandlerFactory5
{
    internal override int GetFormatId()
    {
        return 2;
    }

    protected override Canvas2 Render(PltPlotSettings settings, SegmentBuffer buffer)
    {
        if (settings == null)
        {
            return null;
        }
        if (buffer == null)
        {
            return null;
        }
        // A missing input, an empty buffer, a first segment without slot 0, or a zero sample count
        // yields null instead of an image.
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
        int columnCount = settings.GetSampleCount();
        if (columnCount <= 0)
        {
            return null;
        }
        RasterImage3 image = new RasterImage3(columnCount, rowCount);
        for (int row = 0; row < rowCount; row++)
        {
            SlotPool slots = buffer.GetSegment(row);
            for (int column = 0; column < columnCount; column++)
            {
                byte red = 0;
                byte green = 0;
                byte blue = 0;
                for (int channel = 0; channel < slots.GetCapacity(); channel++)
                {
                    ByteBuffer8 samples = slots.GetSlot(channel);
                    // A channel shorter than the current column leaves its colour at 0; slot 0 and
                    // any slot past 3 are read but not used.
                    if (samples != null && samples.GetData().Length - 1 >= column)
                    {
                        switch (channel)
                        {
                            case 1:
                                red = samples.GetData()[column];
                                break;
                            case 2:
                                green = samples.GetData()[column];
                                break;
                            case 3:
                                blue = samples.GetData()[column];
                                break;
                        }
                    }
                }
                // Each value maps linearly from its range to 0..255 with integer division; with
                // minimum 16 and maximum 235, a value of 126 gives 110*255/219 = 128.
                int r = (red - settings.GetHeader().GetColorSpace().GetRedRange().GetMinimum()) * 255 / (settings.GetHeader().GetColorSpace().GetRedRange().GetMaximum() - settings.GetHeader().GetColorSpace().GetRedRange().GetMinimum());
                int g = (green - settings.GetHeader().GetColorSpace().GetGreenRange().GetMinimum()) * 255 / (settings.GetHeader().GetColorSpace().GetGreenRange().GetMaximum() - settings.GetHeader().GetColorSpace().GetGreenRange().GetMinimum());
                int b = (blue - settings.GetHeader().GetColorSpace().GetBlueRange().GetMinimum()) * 255 / (settings.GetHeader().GetColorSpace().GetBlueRange().GetMaximum() - settings.GetHeader().GetColorSpace().GetBlueRange().GetMinimum());
                // Row 0, column 0 lands at the bottom-right corner, so the image is flipped both
                // horizontally and vertically.
                image.SetPixel(columnCount - 1 - column, rowCount - 1 - row, Color2.FromRgb(r, g, b));
            }
        }
        return image;
    }
}
