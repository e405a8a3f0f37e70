using System;
using System.Collections.Generic;

/// <summary>
/// Builds palettes for raster images and writes the indexed tiles.
/// </summary>
internal sealed class TileBuilder
{
    /// <summary>
    /// Builds the palette of the image region by region and writes the indexed tiles.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="level">The palette level.</param>
    /// <param name="mode">Compression mode of the codec.</param>
    /// <param name="alphaMode">Alpha mode.</param>
    /// <returns>The built palette.</returns>
    public static ColorProfile2 BuildTiles(
        RasterImageBase image,
        int level,
        CompressionMode2 mode,
        AlphaMode alphaMode)
    {
        CachedObject pool = image.GetBufferPool();
        // The same region list is walked twice, so both passes see the image in identical pieces.
        List<BlockRegion> regions = RegionSplitter.d(((RasterImage2)image).Bounds(), image.ReadInt());
        BlockCodec codec = BlockCodec.iho(mode);
        TileBuilder.MeasureSink measureSink = new TileBuilder.MeasureSink(codec, level);
        foreach (BlockRegion region in regions)
        {
            // First pass only feeds colors to the codec; the palette is not known until every
            // region has been measured.
            image.Apply(region, measureSink);
            // Called after each region in both passes.
            pool.jlv();
        }

        // The transform pass needs the complete palette from the measure pass, so the two loops
        // cannot be merged or reordered.
        TileBuilder.TransformSink transformSink = new TileBuilder.TransformSink(codec, image, measureSink.Measure(), alphaMode);
        foreach (BlockRegion region in regions)
        {
            image.Apply(region, transformSink);
            pool.jlv();
        }

        // Runs after both passes, before the palette is returned.
        image.HasNameMatch(NameHelper.Passthrough(null));
        return transformSink.Result();
    }

    /// <summary>
    /// Encodes a pixel buffer with the default codec settings.
    /// </summary>
    /// <param name="pixels">Input pixel buffer.</param>
    /// <param name="bounds">Input bounds.</param>
    /// <param name="depth">Bit depth.</param>
    /// <returns>The palette of the pixel buffer.</returns>
    internal static ColorProfile2 EncodeWithDefaults(
        int[] pixels,
        BlockRegion bounds,
        int depth)
    {
        int colorCount = BitDepth.d(depth);
        return TileBuilder.EncodeWithFallback(pixels, bounds, colorCount, CompressionMode2.Fast, AlphaMode.None);
    }

    /// <summary>
    /// Encodes a pixel buffer and merges its colors into an existing palette.
    /// </summary>
    /// <param name="pixels">Input pixel buffer.</param>
    /// <param name="bounds">Input bounds.</param>
    /// <param name="depth">Bit depth.</param>
    /// <param name="replace">If true the new palette is returned as is.</param>
    /// <param name="previous">Old palette.</param>
    /// <returns>The merged palette.</returns>
    internal static ColorProfile2 MergeUnusedIndices(
        int[] pixels,
        BlockRegion bounds,
        int depth,
        bool replace,
        ColorProfile2 previous)
    {
        ColorProfile2 built = TileBuilder.EncodeWithFallback(pixels, bounds, BitDepth.d(depth), CompressionMode2.Fast, AlphaMode.None);

        if (replace || previous == null)
        {
            return built;
        }

        int[] previousColors = previous.eoiFd();
        int[] sortedColors = (int[])previousColors.Clone();
        // A sorted copy lets BinarySearch below test membership; BinarySearch needs ascending
        // order.
        System.Array.Sort(sortedColors);

        // The list starts empty, and the loop appends the built colors not in the old palette.
        List<int> addedColors = new List<int>();
        foreach (int color in built.eoiFd())
        {
            if (Array.BinarySearch(sortedColors, color) < 0)
            {
                addedColors.Add(color);
            }
        }

        // Count is zero when every built color is already in the old palette.
        if (addedColors.Count == 0)
        {
            return previous;
        }

        // The merged palette is capped at 256 entries; extra added colors are dropped from the
        // end. Example: 250 old colors and 10 added keeps 6.
        if (addedColors.Count > 256 - previousColors.Length)
        {
            int allowed = 256 - previousColors.Length;
            addedColors.RemoveRange(allowed, addedColors.Count - allowed);
        }

        int[] merged = new int[previousColors.Length + addedColors.Count];
        // Old colors keep their slots, in their original order, ahead of the added ones.
        Array.Copy(previousColors, 0, merged, 0, previousColors.Length);
        int position = previousColors.Length;
        foreach (int color in addedColors)
        {
            merged[position++] = color;
        }

        return new ArrayPalette(merged);
    }

    /// <summary>
    /// Encodes a pixel buffer.
    /// </summary>
    /// <param name="pixels">Input pixel buffer.</param>
    /// <param name="bounds">Input bounds.</param>
    /// <param name="colorCount">Number of colors.</param>
    /// <param name="mode">Compression mode of the codec.</param>
    /// <param name="alphaMode">Alpha mode.</param>
    /// <returns>The palette of the pixel buffer.</returns>
    internal static ColorProfile2 EncodeWithFallback(
        int[] pixels,
        BlockRegion bounds,
        int colorCount,
        CompressionMode2 mode,
        AlphaMode alphaMode)
    {
        ColorProfile2 palette = null;
        BlockCodec codec = BlockCodec.iho(mode);

        try
        {
            palette = codec.CdiFd(pixels, colorCount);
            if (palette != null)
            {
                int[] colors = palette.eoiFd();

                // Only when this check holds are the pixels remapped and the palette replaced by a
                // plain copy of its colors.
                if (BlockCodec.d(palette))
                {
                    codec.d(pixels, palette, alphaMode);
                    palette = new ArrayPalette(colors);
                }
            }
        }
        catch (OutOfMemoryException exception)
        {
            // Out of memory is rethrown wrapped, unlike BuildTilesWithCache, which falls back to
            // the region pass.
            throw new CodecException2(StringTable.d(2013410000), exception);
        }

        return palette;
    }

    /// <summary>
    /// Builds the tiles of the image with the default codec settings.
    /// </summary>
    /// <param name="image">Source image.</param>
    /// <param name="level">The palette level.</param>
    /// <returns>The built palette.</returns>
    internal static ColorProfile2 BuildTilesDefault(
        RasterImageBase image,
        int level)
    {
        return TileBuilder.BuildTilesWithCache(image, level, CompressionMode2.Fast, AlphaMode.None);
    }

    /// <summary>
    /// Builds the tiles of the image, processing the whole image at once where possible.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="level">The palette level.</param>
    /// <param name="mode">Compression mode of the codec.</param>
    /// <param name="alphaMode">Alpha mode.</param>
    /// <returns>The built palette.</returns>
    internal static ColorProfile2 BuildTilesWithCache(
        RasterImageBase image,
        int level,
        CompressionMode2 mode,
        AlphaMode alphaMode)
    {
        try
        {
            BlockRegion bounds = new BlockRegion(0, 0, ((RasterImage2)image).Bounds(), image.ReadInt());

            CachedObject pool = image.GetBufferPool();
            BlockCodec codec = BlockCodec.iho(mode);

            // The whole-image path is tried only under these conditions; otherwise the work goes
            // region by region.
            if (BuildFlags.d() == 0 && !pool.jlq())
            {
                try
                {
                    // Process the whole image at once.
                    int[] pixels = image.ReadPixels(bounds);
                    ColorProfile2 palette = codec.CdiFd(pixels, level);

                    if (palette != null)
                    {
                        int[] colors = palette.eoiFd();

                        if (BlockCodec.d(palette))
                        {
                            // Replace buffer.
                            pixels = codec.d(pixels, palette, alphaMode);

                            // Store the palette.
                            TileBuilder.StoreResult(image, new ArrayPalette(colors));
                        }
                    }

                    // The buffer is written back whether or not it was remapped.
                    image.WritePixels(new BlockRegion(0, 0, bounds.GetSize(), bounds.qou()), pixels);

                    // A palette from this path is returned without the region pass.
                    return palette;
                }
                catch (OutOfMemoryException)
                {
                }
            }

            // Full calculation.
            List<BlockRegion> regions = RegionSplitter.d(((RasterImage2)image).Bounds(), image.ReadInt());

            TileBuilder.MeasureSink measureSink = new TileBuilder.MeasureSink(codec, level);

            foreach (BlockRegion region in regions)
            {
                image.Apply(region, measureSink);
                pool.jlv();
            }

            TileBuilder.TransformSink transformSink = new TileBuilder.TransformSink(codec, image, measureSink.Measure(), alphaMode);

            foreach (BlockRegion region in regions)
            {
                image.Apply(region, transformSink);
                pool.jlv();
            }

            // Result() returns the same palette each time; it is read several times here.
            if (transformSink.Result() != null)
            {
                int[] resultColors = transformSink.Result().eoiFd();

                // The check is made on the freshly built palette.
                if (BlockCodec.d(transformSink.Result()))
                {
                    TileBuilder.StoreResult(image, new ArrayPalette(resultColors));
                }
            }

            return transformSink.Result();
        }
        catch (Exception exception)
        {
            // Any failure, including a null return path's exceptions, is wrapped in one codec
            // exception.
            throw new CodecException2(StringTable.d(2013409963), exception);
        }
    }

    /// <summary>
    /// Stores the palette in the given image.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="palette">The palette.</param>
    internal static void StoreResult(
        RasterImageBase image,
        ColorProfile2 palette)
    {
        PixelBuffer3 buffer = image as PixelBuffer3;
        if (buffer != null)
        {
            // Images that are not PixelBuffer3 are silently skipped.
            buffer.TryAttach(palette);
        }
    }

    /// <summary>
    /// Writes the indexed pixels of each region.
    /// </summary>
    private sealed class TransformSink : IIndexWriter
    {

        /// <summary>
        /// Codec.
        /// </summary>
        private BlockCodec codec;

        /// <summary>
        /// Current palette.
        /// </summary>
        private ColorProfile2 palette;

        /// <summary>
        /// Target image.
        /// </summary>
        private RasterImage2 target;

        /// <summary>
        /// Alpha mode.
        /// </summary>
        private AlphaMode alphaMode;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformSink"/> class.
        /// </summary>
        /// <param name="codec">Codec.</param>
        /// <param name="target">Target image.</param>
        /// <param name="palette">Palette.</param>
        /// <param name="alphaMode">Alpha mode.</param>
        public TransformSink(
            BlockCodec codec,
            RasterImage2 target,
            ColorProfile2 palette,
            AlphaMode alphaMode)
        {
            this.codec = codec;
            this.palette = palette;
            this.target = target;
            this.alphaMode = alphaMode;
        }

        /// <summary>
        /// Gets the palette.
        /// </summary>
        /// <returns>Current palette.</returns>
        public ColorProfile2 Result()
        {
            return this.palette;
        }

        /// <inheritdoc/>
        public void WriteIndices(
            BlockRegion region,
            int[] pixels,
            ColorBuffer sourceBuffer,
            ColorBuffer targetBuffer)
        {
            // The palette is set on the codec before every region, so regions may be processed in
            // any order.
            this.codec.ihp(this.palette);
            pixels = this.codec.v(pixels, this.palette, this.alphaMode);
            (this.target as PixelBuffer3).WritePixels(region, pixels);
        }
    }

    /// <summary>
    /// Collects the colors of each region.
    /// </summary>
    private sealed class MeasureSink : IIndexWriter
    {
        /// <summary>
        /// Codec.
        /// </summary>
        private BlockCodec codec;

        /// <summary>
        /// Palette level.
        /// </summary>
        private int level;

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureSink"/> class.
        /// </summary>
        /// <param name="codec">Codec.</param>
        /// <param name="level">Palette level.</param>
        public MeasureSink(
            BlockCodec codec,
            int level)
        {
            this.codec = codec;
            this.level = level;
        }

        /// <summary>
        /// Gets the palette.
        /// </summary>
        /// <returns>Collected palette.</returns>
        public ColorProfile2 Measure()
        {
            return this.codec.CdiFd(this.level);
        }

        /// <inheritdoc/>
        public void WriteIndices(
            BlockRegion region,
            int[] pixels,
            ColorBuffer sourceBuffer,
            ColorBuffer targetBuffer)
        {
            // Only accumulates colors; nothing is written back to the image.
            this.codec.CdiFd(pixels);
        }
    }
}
