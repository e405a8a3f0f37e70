/// <summary>
/// Builds a multi-level pyramid from a 4-channel source and mask. SetInputs validates and stores
/// them, and BuildPyramid then yields, for each level, a Lab-converted image, the mask region and a
/// layer built from the region of interest minus the masked area. Between levels the source, mask
/// and region are halved. The fields are overwritten as this proceeds, so after a call they hold
/// the smallest level and a second call starts from there.
/// </summary>
internal sealed class PyramidBuilder
{
    private ColorData2 source;
    private ColorData2 mask;
    private SelneNo.Rectangle region;
    private readonly double[] weights = new double[4];

    public PyramidBuilder()
    {
    }

    /// <summary>
    /// Both inputs must be non-null and have exactly 4 channels; the area is stored without checks.
    /// </summary>
    internal void SetInputs(ColorData2 sourceData, ColorData2 maskData, SelneNo.Rectangle area)
    {
        if (sourceData == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522535258));
        }

        if (maskData == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522535247));
        }

        if (sourceData.GetChannelCount() != 4)
        {
            throw new System.Exception(StringTable.GetString(1522535216));
        }

        if (maskData.GetChannelCount() != 4)
        {
            throw new System.Exception(StringTable.GetString(1522535216));
        }

        source = sourceData;
        mask = maskData;
        region = area;
    }

    internal ObjectTables BuildPyramid(byte levels, byte padding)
    {
        // levels is a byte, so this rejects only 0.
        if (levels < 1)
        {
            throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522535211));
        }

        if (source == null)
        {
            throw new System.Exception(StringTable.GetString(1522535196));
        }

        RunLengthRegion bounds, maskRegion;
        int width = source.GetWidth();
        int height = source.GetHeight();
        if (width == 1 || height == 1)
        {
            throw new System.Exception(StringTable.GetString(1522534549));
        }

        byte level;
        int step;
        // Each halving must start from even sizes and never reach 1: an 8x8 source passes with 3
        // levels (8, 4, 2) but fails with 4, because the last step reaches 1.
        for (step = 1; step < levels; step++)
        {
            if (width % 2 > 0 || height % 2 > 0)
            {
                throw new System.Exception(StringTable.GetString(1522534549));
            }

            width /= 2;
            height /= 2;
            if (width == 1 || height == 1)
            {
                throw new System.Exception(StringTable.GetString(1522534549));
            }
        }

        bounds = RunLengthRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
        // A mask of a different size is replaced by a zero-filled one of the source size, with the
        // overlapping part copied in.
        if (mask.GetWidth() != source.GetWidth() || mask.GetHeight() != source.GetHeight())
        {
            mask = ResizeMask(mask, source);
        }

        maskRegion = ImageFilters2.CreateMaskRegion(mask);
        if (maskRegion.IsEmpty())
        {
            throw new System.Exception(StringTable.GetString(1522535179));
        }

        // Besides at least one masked pixel, at least one unmasked pixel must remain.
        if (bounds.Subtract(maskRegion).IsEmpty())
        {
            throw new System.Exception(StringTable.GetString(1522536067));
        }

        System.Collections.Generic.List<ColorData2> images = new System.Collections.Generic.List<ColorData2>(levels);
        System.Collections.Generic.List<LayerCache> layers = new System.Collections.Generic.List<LayerCache>(levels);
        System.Collections.Generic.List<RunLengthRegion> masks = new System.Collections.Generic.List<RunLengthRegion>(levels);
        ClipExpressionBuilder builder = new ClipExpressionBuilder();
        for (level = 0; level < levels; level++)
        {
            RunLengthRegion restriction;
            ColorData2 labImage = ColorSpaceConverter.RgbToLab(ImageFilters2.ApplyWeights(source.GetPixels(), weights));
            images.Add(labImage);
            maskRegion = ImageFilters2.CreateMaskRegion(mask);
            bounds = RunLengthRegion.Create(0, 0, source.GetWidth(), source.GetHeight());
            RunLengthRegion unmasked = bounds.Subtract(maskRegion);
            // The last level is restricted only to the image bounds; earlier levels are restricted
            // to the padded mask bitmap clipped to the bounds.
            if (level == levels - 1)
            {
                restriction = bounds;
            }
            else
            {
                restriction = maskRegion.ToBitmap(padding).Intersect(bounds);
            }

            builder.Start(bounds, bounds);
            RunLengthRegion area = new RunLengthRegion(region.X, region.Y, region.Width, region.Height);
            // The layer excludes everything outside the requested region as well as everything
            // masked.
            RunLengthRegion excluded = bounds.Subtract(area).Union(maskRegion);
            LayerCache layer = builder.Exclude(excluded).Restrict(restriction, false).Build();
            layers.Add(layer);
            masks.Add(maskRegion);
            if (level < levels - 1)
            {
                // Only levels before the last are downsampled, so levels entries come from
                // levels-1 reductions; the source reduction is given the unmasked region.
                source = ImageFilters2.Downsample(source, unmasked, true);
                mask = ImageFilters2.Downsample(mask, false);
                // Integer division rounds down: a region (5, 3, 10, 7) becomes (2, 1, 5, 3).
                region = new SelneNo.Rectangle(region.X / 2, region.Y / 2, region.Width / 2, region.Height / 2);
            }
        }

        return new ObjectTables(images, masks, layers);
    }

    private static ColorData2 ResizeMask(ColorData2 maskData, ColorData2 target)
    {
        RunLengthRegion targetBounds = RunLengthRegion.Create(0, 0, target.GetWidth(), target.GetHeight());
        RunLengthRegion sourceBounds = RunLengthRegion.Create(0, 0, maskData.GetWidth(), maskData.GetHeight()).Intersect(targetBounds);
        return ImageFilters2.CopyRegion(new ColorData2(new double[target.GetWidth() * target.GetHeight() * 4], target.GetWidth(), target.GetHeight(), (byte)4), targetBounds, maskData, sourceBounds);
    }
}
