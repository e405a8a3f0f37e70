/*
 * Resizes raster images, either by drawing a cached image into a scratch raster or by working
 * directly on pixel arrays. The two Draw methods build a resampler from ResamplerBase that writes
 * through TileCopier into the scratch raster. They render the image through RenderCache with a
 * DrawGuard and then flush the raster. ResampleImage works on row-major Color2 arrays, where pixel
 * (x, y) of a w-wide image is at index x + y * w. It returns a new array from an aligned
 * crop-or-pad copy, a Lanczos filter, nearest-neighbour sampling or a blank fill, and leaves the
 * source untouched.
 */
using System;
using ZenviNor;

internal static class ImageResampler3
{
    /// <summary>
    /// Renders through a resampler only when transform is not zero; the Completed marker and the
    /// flush run in both cases.
    /// </summary>
    public static void DrawBlock(CachedImage3 image, int width, int height, ImageTransform transform)
    {
        ReaderCursor.AdvancePosition(image, 3);
        using (var scratch = image.CreateScratchRaster(width, height))
        {
            if (transform != 0)
            {
                ReaderCursor.TryApply(image, PathCommand.Resampling);
                var copier = new TileCopier(scratch);
                // The inner using disposes the resampler before the raster is flushed, and the
                // outer one disposes the raster even if rendering throws.
                using (var resampler = ResamplerBase.CreateResampler(transform, image.GetDpiX(), image.GetDpiY(), width, height, image.GetBackgroundColor(), copier, image.GetMemoryStrategy()))
                {
                    var guard = new DrawGuard(image, resampler);
                    ReaderCursor.TryApply(image, PathCommand.Rendering);
                    var cache = RenderCache.GetInstance();
                    // The image is registered under the XOR of the cache's and the image's hash
                    // codes, then rendered over its full bounds through the guard.
                    cache.Register(image, cache.GetHashCode() ^ image.GetHashCode());
                    cache.Render(image, image.GetBounds(), guard);
                }
            }

            ReaderCursor.TryApply(image, PathCommand.Completed);
            scratch.Flush();
        }
    }

    /// <summary>
    /// Follows the same flow as DrawBlock, without the ReaderCursor markers and with the mode taken
    /// from options; a null options throws before any raster is created.
    /// </summary>
    public static void DrawBlockWithOptions(CachedImage3 image, int width, int height, ExportOptions2 options)
    {
        if (options == null)
        {
            throw new ArgumentNullException("options");
        }

        using (var scratch = image.CreateScratchRaster(width, height))
        {
            if (options.GetResampleMode() != 0)
            {
                var copier = new TileCopier(scratch);
                using (var resampler = ResamplerBase.CreateResampler(options.GetResampleMode(), image.GetDpiX(), image.GetDpiY(), width, height, image.GetBackgroundColor(), copier, image.GetMemoryStrategy()))
                {
                    // Only a resampler that is a RasterRegionBase receives the options as owner;
                    // for any other the cast yields null and the step is skipped.
                    var region = (object)resampler as RasterRegionBase;
                    region?.SetOwner(options);
                    var guard = new DrawGuard(image, resampler);
                    var cache = RenderCache.GetInstance();
                    cache.Register(image, cache.GetHashCode() ^ image.GetHashCode());
                    cache.Render(image, image.GetBounds(), guard);
                }
            }

            scratch.Flush();
        }

        // The palette step runs after the raster has been flushed and disposed, and only when a
        // compression value is set.
        if (options.GetCompression() != 0)
        {
            PaletteBuilder.CreatePaletteForImage(image, options.GetCacheSize(), options.GetCompression(), options.GetFormat());
        }
    }

    /// <summary>
    /// The five alignment values crop or pad without scaling, and None returns a target-sized array
    /// of default Color2 values without reading source; any other value throws.
    /// </summary>
    public static Color2[] ResampleImage(Color2[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, ImageTransform transform)
    {
        Color2[] result;
        switch (transform)
        {
            case ImageTransform.LeftTopToLeftTop:
            case ImageTransform.RightTopToRightTop:
            case ImageTransform.RightBottomToRightBottom:
            case ImageTransform.LeftBottomToLeftBottom:
            case ImageTransform.CenterToCenter:
                result = CopyAligned(source, sourceWidth, sourceHeight, targetWidth, targetHeight, transform);
                break;
            case ImageTransform.LanczosResample:
                result = ResampleLanczos(source, sourceWidth, sourceHeight, targetWidth, targetHeight);
                break;
            case ImageTransform.NearestNeighbourResample:
                result = ResampleNearestNeighbour(source, sourceWidth, sourceHeight, targetWidth, targetHeight);
                break;
            case ImageTransform.None:
                result = new Color2[targetWidth * targetHeight];
                break;
            default:
                throw new ArgumentOutOfRangeException("filterType", "Unknown filter method given.");
        }

        return result;
    }

    /// <summary>
    /// Copies the overlap, min of the widths by min of the heights, with both images pinned at the
    /// same corner or at their centres; target pixels outside it keep the default Color2.
    /// </summary>
    private static Color2[] CopyAligned(Color2[] source, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight, ImageTransform transform)
    {
        var copyWidth = Math.Min(sourceWidth, targetWidth);
        var copyHeight = Math.Min(sourceHeight, targetHeight);
        int sourceX, sourceY, targetX, targetY;
        switch (transform)
        {
            default:
                throw new ArgumentOutOfRangeException("filterType", "Unknown filter method given.");
            case ImageTransform.LeftTopToLeftTop:
                sourceX = 0;
                sourceY = 0;
                targetX = 0;
                targetY = 0;
                break;
            case ImageTransform.RightTopToRightTop:
                sourceX = sourceWidth - copyWidth;
                sourceY = 0;
                targetX = targetWidth - copyWidth;
                targetY = 0;
                break;
            case ImageTransform.RightBottomToRightBottom:
                sourceX = sourceWidth - copyWidth;
                sourceY = sourceHeight - copyHeight;
                targetX = targetWidth - copyWidth;
                targetY = targetHeight - copyHeight;
                break;
            case ImageTransform.LeftBottomToLeftBottom:
                sourceX = 0;
                sourceY = sourceHeight - copyHeight;
                targetX = 0;
                targetY = targetHeight - copyHeight;
                break;
            case ImageTransform.CenterToCenter:
                // Integer division rounds the offsets down: a 10-wide source into a 6-wide target
                // copies source columns 2 to 7, and a 4-wide source into a 9-wide target lands at
                // target columns 2 to 5.
                sourceX = (sourceWidth - copyWidth) / 2;
                sourceY = (sourceHeight - copyHeight) / 2;
                targetX = (targetWidth - copyWidth) / 2;
                targetY = (targetHeight - copyHeight) / 2;
                break;
        }

        var result = new Color2[targetWidth * targetHeight];
        for (var y = 0; y < copyHeight; y++)
        {
            for (var x = 0; x < copyWidth; x++)
            {
                result[x + targetX + ((y + targetY) * targetWidth)] = source[x + sourceX + ((y + sourceY) * sourceWidth)];
            }
        }

        return result;
    }

    /// <summary>
    /// Three-lobe Lanczos kernel, 3·sin(πx)·sin(πx/3)/(πx)² inside |x| &lt; 3. For x = 0.5 this
    /// gives 1.5 / 2.467 ≈ 0.608, for nonzero whole numbers it is practically 0, and for |x|
    /// between 1 and 2 it is negative.
    /// </summary>
    private static double LanczosWeight(double x)
    {
        if (x == 0)
        {
            return 1;
        }

        if (x <= -3 || x >= 3)
        {
            return 0;
        }

        double px = Math.PI * x;
        return 3 * Math.Sin(px) * Math.Sin(px / 3d) / (px * px);
    }

    /// <summary>
    /// Each target pixel is a weighted average of a 7 by 7 source neighbourhood, wider when
    /// shrinking, around its mapped centre.
    /// </summary>
    private static Color2[] ResampleLanczos(Color2[] argbData, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
    {
        if (argbData == null)
        {
            throw new ArgumentNullException("argbData");
        }

        if (argbData.Length != sourceWidth * sourceHeight)
        {
            throw new ArgumentOutOfRangeException("argbData", "Bitmap dimensions must match argbData array length!");
        }

        // Scales are target over source, so shrinking 100 pixels to 50 gives scaleX 0.5 and
        // invScaleX 2.
        double scaleX = (((double)targetWidth / sourceWidth)), scaleY = (((double)targetHeight / sourceHeight));
        double invScaleX = (1.0 / scaleX), invScaleY = (1.0 / scaleY);
        // When shrinking, the kernel is stretched by the scale factor so that it also filters out
        // detail.
        double supportX = Math.Max(1d, invScaleX), supportY = Math.Max(1d, invScaleY);
        // The radius is ceil(3 × support): 3 at support 1, and 6 when halving, which gives 13
        // samples per axis.
        int radiusX = (int)Math.Ceiling(3 * supportX), radiusY = (int)Math.Ceiling(3 * supportY);
        var redSums = new double[targetHeight, targetWidth];
        var greenSums = new double[targetHeight, targetWidth];
        var blueSums = new double[targetHeight, targetWidth];
        var alphaSums = new double[targetHeight, targetWidth];
        var weightSums = new double[targetHeight, targetWidth];
        for (var x = 0; x < targetWidth; x++)
        {
            for (var y = 0; y < targetHeight; y++)
            {
                // Maps the target pixel centre into source units: with invScaleX 2, target x = 0
                // maps to 1.0 and x = 3 to 7.0, and the cast picks the source pixel containing it.
                var sourceX = invScaleX * (x + 0.5);
                var sourceY = invScaleY * (y + 0.5);
                var centerX = ((int)sourceX);
                var centerY = ((int)sourceY);
                for (var offsetX = -radiusX; offsetX <= radiusX; offsetX++)
                {
                    var sampleX = centerX + offsetX;
                    // The horizontal weight depends only on sampleX, so it is computed once per
                    // window column; with sampleX 1, sourceX 1.0 and supportX 2 it is
                    // LanczosWeight(0.25).
                    double weightX = LanczosWeight((sampleX + 0.5 - sourceX) / supportX);
                    for (var offsetY = -radiusY; offsetY <= radiusY; offsetY++)
                    {
                        var sampleY = centerY + offsetY;
                        // Samples outside the source are skipped rather than clamped, so near
                        // edges fewer weights are summed and the final division by the weight
                        // total rescales them.
                        if (sampleX >= 0 && sampleX < sourceWidth && sampleY >= 0 && sampleY < sourceHeight)
                        {
                            double weight = weightX * LanczosWeight((sampleY + 0.5 - sourceY) / supportY);
                            weightSums[y, x] += weight;
                            var argb = argbData[sampleX + (sampleY * sourceWidth)].ToArgb();
                            byte alpha, red, green, blue;
                            // The shifts and byte casts split the packed value, so 0xFF336699
                            // yields alpha 0xFF, red 0x33, green 0x66 and blue 0x99.
                            alpha = (byte)(argb >> 24);
                            red = (byte)(argb >> 16);
                            green = (byte)(argb >> 8);
                            blue = (byte)argb;
                            redSums[y, x] += weight * red;
                            greenSums[y, x] += weight * green;
                            blueSums[y, x] += weight * blue;
                            alphaSums[y, x] += weight * alpha;
                        }
                    }
                }
            }
        }

        var result = new Color2[targetHeight * targetWidth];
        for (var x = 0; x < targetWidth; x++)
        {
            for (var y = 0; y < targetHeight; y++)
            {
                // Adding 0.5 before the cast rounds positive results to the nearest integer; the
                // negative lobes can push results below 0 or above 255, which the checks below
                // clamp.
                int red = ((int)((redSums[y, x]) / weightSums[y, x] + 0.5)), green = ((int)((greenSums[y, x]) / weightSums[y, x] + 0.5)), blue = ((int)((blueSums[y, x]) / weightSums[y, x] + 0.5)), alpha = ((int)((alphaSums[y, x]) / weightSums[y, x] + 0.5));
                if (alpha > 255)
                {
                    alpha = 255;
                }

                if (alpha < 0)
                {
                    alpha = 0;
                }

                if (red > 255)
                {
                    red = 255;
                }

                if (green > 255)
                {
                    green = 255;
                }

                if (blue > 255)
                {
                    blue = 255;
                }

                if (red < 0)
                {
                    red = 0;
                }

                if (green < 0)
                {
                    green = 0;
                }

                if (blue < 0)
                {
                    blue = 0;
                }

                result[x + (y * targetWidth)] = Color2.FromArgb(alpha, red, green, blue);
            }
        }

        return result;
    }

    private static Color2[] ResampleNearestNeighbour(Color2[] argbData, int sourceWidth, int sourceHeight, int targetWidth, int targetHeight)
    {
        if (argbData == null)
        {
            throw new ArgumentNullException("argbData");
        }

        if (argbData.Length != sourceWidth * sourceHeight)
        {
            throw new ArgumentOutOfRangeException("argbData", "Bitmap dimensions must match argbData array length!");
        }

        double scaleX = (((double)targetWidth / sourceWidth)), scaleY = (((double)targetHeight / sourceHeight));
        double invScaleX = (1.0 / scaleX), invScaleY = (1.0 / scaleY);
        var result = new Color2[targetWidth * targetHeight];
        for (var x = 0; x < targetWidth; x++)
        {
            for (var y = 0; y < targetHeight; y++)
            {
                // Takes the source pixel containing the mapped centre, with no blending: 3 to 2
                // pixels picks source 0 and 2 (0.75, 2.25), and 2 to 4 picks 0, 0, 1, 1.
                var sourceX = ((int)(invScaleX * (x + 0.5)));
                var sourceY = ((int)(invScaleY * (y + 0.5)));
                result[x + (y * targetWidth)] = argbData[sourceX + (sourceY * sourceWidth)];
            }
        }

        return result;
    }

    /// <summary>
    /// Lets the resampler, which writes through IRegionFiller, fill the scratch raster's
    /// IRenderSession by passing each region on with the arguments reordered.
    /// </summary>
    private sealed class TileCopier : IRegionFiller
    {
        private readonly IRenderSession session;

        public TileCopier(IRenderSession session)
        {
            this.session = session;
        }

        public void FillRegion(Rectangle area, int[] pixels, Point source, Point destination)
        {
            session.WriteRegion(pixels, area, source, destination);
        }
    }
}
