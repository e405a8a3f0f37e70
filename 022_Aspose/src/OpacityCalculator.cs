/*
 * Measures the average opacity of a raster image one region at a time. SetRegion adds each area's
 * summed per-pixel coverage to coverageSum and its pixel count to pixelCount, and GetOpacity
 * divides the two. When the image supplies bounded layer loaders, layers are combined by
 * multiplying per-pixel transmittance; otherwise an ArgbAccumulator scores the image's own ARGB
 * pixels. An area starting at (0,0) resets both totals, so a pass must send the origin region
 * first, and sending it again starts a new pass.
 */
using System;

#pragma warning disable HAA0302 // Displayclass allocation for lambda expression
#pragma warning disable HAA0101 // Array allocation for params parameter
#pragma warning disable HAA0503 // Explicit new reference type allocation
#pragma warning disable HAA0301 // Closure allocation source

internal sealed partial class OpacityCalculator : IRegionSetter
{
    private readonly Aspose.PSD.RasterImage image;
    private float coverageSum;
    private long pixelCount;

    public OpacityCalculator(Aspose.PSD.RasterImage image)
    {
        this.image = image;
    }

    public void SetRegion(Aspose.PSD.Rectangle area)
    {
        var coverage = 0f;
        var loaderSource = (object)image as IBoundedLoaderSource;
        IBoundedLoader[] loaders = loaderSource != null ? loaderSource.GetLoaders() : null;
        if (loaders == null || loaders.Length == 0) {
            ArgbAccumulator accumulator;
            if (image.HasTransparentColor) {
                var transparentColor = image.TransparentColor;
                accumulator = new TransparentKeyAccumulator(transparentColor.ToArgb());
            } else {
                accumulator = new OpaqueAccumulator();
            }
            image.LoadPartialArgb32Pixels(area, accumulator);
            coverage = (float)accumulator.jfq();
        } else {
            // When a maximum allocation size is set, the area is budgeted at 8 bytes per pixel and
            // refused with OutOfMemoryException before allocating; a 1000x1000 area counts as
            // 8,000,000 bytes.
            if (ArrayHelper2.GetMaxAllocationSize() > 0) {
                long requiredBytes = (long)area.Width * area.Height * 8;
                if (requiredBytes > ArrayHelper2.GetMaxAllocationSize()) {
                    throw new OutOfMemoryException();
                }
            }
            // Each entry starts at 1 (nothing covering it) and is multiplied by (1 - alpha/255)
            // for every layer pixel over it. For example, layers with alpha 51 and 102 leave 0.8 *
            // 0.6 = 0.48, so that pixel adds 0.52 to coverage.
            var transmittance = new float[area.Width * area.Height];
            for (var i = 0; i < transmittance.Length; i++) {
                transmittance[i] = 1f;
            }
            foreach (IBoundedLoader loader in loaders) {
                var layer = (Aspose.PSD.RasterImage)(object)loader;
                var layerBounds = loader.GetBounds();
                var overlap = Aspose.PSD.Rectangle.Intersect(area, layerBounds);
                if (overlap.Width != 0 && overlap.Height != 0) {
                    // target is the area-buffer index of the first overlapped pixel, and rowSkip
                    // moves it to the next row. For an area at (10,20), 100 wide, and an overlap
                    // at (30,25), 40 wide, target is 5*100+20 = 520 and rowSkip is 60. The overlap
                    // is then shifted into layer coordinates for loading.
                    var target = (overlap.Y - area.Y) * area.Width + (overlap.X - area.X);
                    var rowSkip = area.Width - overlap.Width;
                    overlap.X -= layerBounds.X;
                    overlap.Y -= layerBounds.Y;
                    var pixels = layer.LoadArgb32Pixels(overlap);
                    if (pixels == null) {
                        var message = StringTable.DecodeString(2109675746) + layer.GetType().Name;
                        throw new Aspose.PSD.CoreExceptions.FrameworkException(message);
                    }
                    var pixelIndex = 0;
                    if (image.HasTransparentColor) {
                        var transparentArgb = image.TransparentColor.ToArgb();
                        for (var y = 0; y < overlap.Height; y++) {
                            for (var x = 0; x < overlap.Width; x++) {
                                var pixel = pixels[pixelIndex];
                                // A pixel equal to the image's transparent color counts as alpha 0
                                // whatever its alpha byte.
                                var alpha = transparentArgb == pixel ? 0 : pixel >> 24 & 255;
                                transmittance[target] *= 1f - alpha / 255f;
                                pixelIndex++;
                                target++;
                            }
                            target += rowSkip;
                        }
                    } else {
                        for (var y = 0; y < overlap.Height; y++) {
                            for (var x = 0; x < overlap.Width; x++) {
                                var pixel = pixels[pixelIndex];
                                var alpha = pixel >> 24 & 255;
                                transmittance[target] *= 1f - alpha / 255f;
                                pixelIndex++;
                                target++;
                            }
                            target += rowSkip;
                        }
                    }
                }
            }
            for (var i = 0; i < transmittance.Length; i++) {
                coverage += 1f - transmittance[i];
            }
        }
        if (area.X == 0 && area.Y == 0) {
            coverageSum = coverage;
            pixelCount = (long)area.Width * (long)area.Height;
            return;
        }
        coverageSum += coverage;
        pixelCount += (long)area.Width * (long)area.Height;
    }

    public float GetOpacity()
    {
        // With no regions recorded this is 0 divided by 0 and yields NaN.
        return coverageSum / pixelCount;
    }

    private abstract partial class ArgbAccumulator : Aspose.PSD.IPartialArgb32PixelLoader
    {
        private double sum;

        protected ArgbAccumulator()
        {
        }

        public void Process(Aspose.PSD.Rectangle area, int[] pixels, Aspose.PSD.Point start, Aspose.PSD.Point end)
        {
            // Only the first area.Width*area.Height entries are summed, or fewer if the array is
            // shorter, and the result is added to jfq().
            jfq(jfq() + ComputeSumOfPixels(pixels, 0, Math.Min(pixels.Length, area.Width * area.Height)));
        }

        protected abstract double ComputeSumOfPixels(int[] pixels, int start, int count);
    }

    private sealed partial class TransparentKeyAccumulator : ArgbAccumulator
    {
        private readonly int transparentArgb;

        public TransparentKeyAccumulator(int transparentArgb)
        {
            this.transparentArgb = transparentArgb;
        }
    }

    private sealed partial class OpaqueAccumulator : ArgbAccumulator
    {
        public OpaqueAccumulator()
        {
        }
    }
}
