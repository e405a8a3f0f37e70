/// <summary>
/// Turns segments into a raster with one row per segment and GetWidth columns. It returns null if
/// the settings or segments are null, there are no segments, the first segment or its first slot is
/// null, or the width is not positive. For each column, GetMultiLevelSize bits of a segment's first
/// slot, starting at bit column × levels, form a palette index with the first bit lowest, and bits
/// past the data count as 0. Each channel is scaled as (c − min) × 255 / (max − min) with integer
/// division, and pixels are mirrored on both axes.
/// </summary>
internal sealed class TextureColorMapper
    : HandlerFactory5
{
    [System.Runtime.CompilerServices.SpecialName]
    internal override int GetFormatId()
    {
        return 1;
    }

    /// <summary>
    /// Calculates the raster values.
    /// </summary>
    /// <param name="image">The plot settings.</param>
    /// <param name="structure">The segments holding the patterns.</param>
    /// <returns>
    /// The calculated raster values.
    /// </returns>
    protected override Canvas2 CreateCanvas(PltPlotSettings image, SegmentBuffer structure)
    {
        if (image == null)
        {
            return null;
        }

        if (structure == null)
        {
            return null;
        }

        int index, j;
        int patternsNumber = structure.GetSegmentCount();

        // check if there are patterns
        if (patternsNumber <= 0)
        {
            return null;
        }

        int matrixWidth;
        byte color;
        SlotPool pattern = structure.GetSegment(0);

        if (pattern == null)
        {
            return null;
        }

        if (pattern.GetSlot(0) == null)
        {
            return null;
        }

        matrixWidth = image.GetWidth();
        if (matrixWidth <= 0)
        {
            return null;
        }

        RasterImage3 matrixByte = new RasterImage3(matrixWidth, patternsNumber);
        for (j = 0; j < patternsNumber; j++)
        {
            ByteBuffer8 patternData = structure.GetSegment(j).GetSlot(0);
            if (patternData != null)
            {
                System.Collections.BitArray imageData = new System.Collections.BitArray(patternData.GetData());

                for (index = 0; index < matrixWidth; index++)
                {
                    color = 0;
                    for (int i = 0; i < image.GetMultiLevelSize(); i++)
                    {
                        if ((imageData.Count - 1 >= index * image.GetMultiLevelSize() + i) && (imageData[index * image.GetMultiLevelSize() + i]))
                        {
                            color = (byte)(color | (1 << i));
                        }
                    }

                    TypeDescriptor3 rgb = image.GetColorPalette().GetColor(color);
                    int r = (((rgb.GetComponentOne() - image.GetColorPalette().GetColorsRange().GetRedRange().GetMin()) * 255) / (image.GetColorPalette().GetColorsRange().GetRedRange().GetMax() - image.GetColorPalette().GetColorsRange().GetRedRange().GetMin()));
                    int g = (((rgb.GetComponentTwo() - image.GetColorPalette().GetColorsRange().GetGreenRange().GetMin()) * 255) / (image.GetColorPalette().GetColorsRange().GetGreenRange().GetMax() - image.GetColorPalette().GetColorsRange().GetGreenRange().GetMin()));
                    int b = (((rgb.GetComponentThree() - image.GetColorPalette().GetColorsRange().GetBlueRange().GetMin()) * 255) / (image.GetColorPalette().GetColorsRange().GetBlueRange().GetMax() - image.GetColorPalette().GetColorsRange().GetBlueRange().GetMin()));
                    matrixByte.SetPixel(matrixWidth - 1 - index, patternsNumber - 1 - j, Color2.FromRgb(r, g, b));
                }
            }
        }

        return matrixByte;
    }
}
