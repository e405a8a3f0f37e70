/*
 * Measures how much of a raster canvas is covered by non-transparent pixels, averaged over one or
 * more rectangular bounds. SetBounds finds the covered amount for one rectangle in one of two
 * ways. If the canvas has no child items, it draws the canvas into an accumulator that sums
 * per-pixel alpha. Otherwise it composites each child's pixel alpha into a per-pixel transparency
 * buffer. When the canvas has a background colour, pixels equal to it count as uncovered. Bounds
 * starting at (0,0) reset the running totals, and GetAverageCoverage divides the accumulated
 * coverage by the accumulated pixel count.
 */
using ZenviNor;
using ZenviNor.CadExceptions;
using System;

internal sealed class CoverageCalculator : IBoundsAware
{
    private readonly RasterCanvas canvas;
    /// <summary>
    /// Running sum of per-pixel coverage, each pixel contributing 0..1, since the last reset at the
    /// origin.
    /// </summary>
    private float coverageSum;
    /// <summary>
    /// Pixels covered by the bounds summed so far; kept as long so large areas are not limited to
    /// int range.
    /// </summary>
    private long pixelCount;

    public CoverageCalculator(RasterCanvas canvas)
    {
        this.canvas = canvas;
    }

    public void SetBounds(Rectangle bounds)
    {
        float coverage = 0f;
        IItemsProvider provider = canvas as IItemsProvider;
        RasterChild[] children = provider == null ? null : provider.GetItems();
        // Without child items the canvas draws itself into the accumulator, which is fed through
        // FillRegion.
        if (children == null || children.Length == 0)
        {
            PixelAccumulator accumulator;
            if (canvas.HasBackgroundColor())
            {
                accumulator = new ColorKeyAccumulator(canvas.GetBackgroundColor2().ToArgb());
            }
            else
            {
                accumulator = new AlphaAccumulator();
            }
            canvas.Draw(bounds, accumulator);
            coverage = (float)accumulator.GetTotal();
        }
        else
        {
            // Estimates 8 bytes per pixel against the memory limit; a limit of zero or less skips
            // the check.
            if (MemoryUtility.GetMemoryLimit() > 0 && bounds.Width * bounds.Height * 8 > MemoryUtility.GetMemoryLimit())
            {
                throw new OutOfMemoryException();
            }
            // Each pixel starts fully clear (1). Each overlapping child multiplies in (1 -
            // alpha/255), so layers stack: two children with alpha 128 leave about 0.498 * 0.498 ≈
            // 0.248, giving coverage ≈ 0.752.
            float[] transparency = new float[bounds.Width * bounds.Height];
            for (int i = 0; i < transparency.Length; i++)
            {
                transparency[i] = 1f;
            }
            foreach (RasterChild child in children)
            {
                // The cast means a child that is not a RasterCanvas throws InvalidCastException.
                RasterCanvas childCanvas = (RasterCanvas)child;
                Rectangle childBounds = child.GetBounds();
                Rectangle area = Rectangle.Intersect(bounds, childBounds);
                if (area.Width == 0 || area.Height == 0)
                {
                    continue;
                }
                // Row-major index of the overlap's top-left inside the bounds-sized buffer. For
                // example, bounds at (10,20) with width 100 and overlap at (15,22) give 2*100 + 5
                // = 205.
                int target = (area.Y - bounds.Y) * bounds.Width + (area.X - bounds.X);
                // Added after each overlap row to jump to the same column on the next buffer row.
                int rowSkip = bounds.Width - area.Width;
                // ReadPixels takes the overlap in the child's own coordinates, so the child origin
                // is subtracted after target has been computed.
                area.X -= childBounds.X;
                area.Y -= childBounds.Y;
                int[] pixels = childCanvas.ReadPixels(area);
                if (pixels == null)
                {
                    throw new FrameworkException(ResourceStrings2.GetString(-923742598) + childCanvas.GetType().Name);
                }
                int source = 0;
                if (canvas.HasBackgroundColor())
                {
                    int background = canvas.GetBackgroundColor2().ToArgb();
                    for (int y = 0; y < area.Height; y++)
                    {
                        for (int x = 0; x < area.Width; x++)
                        {
                            int pixel = pixels[source];
                            // The top byte of the ARGB int is the alpha; masking with 255 keeps it
                            // in 0..255 even though the shift is signed.
                            int alpha = background == pixel ? 0 : pixel >> 24 & 255;
                            transparency[target] *= 1f - alpha / 255f;
                            source++;
                            target++;
                        }
                        target += rowSkip;
                    }
                }
                else
                {
                    for (int y = 0; y < area.Height; y++)
                    {
                        for (int x = 0; x < area.Width; x++)
                        {
                            int alpha = pixels[source] >> 24 & 255;
                            transparency[target] *= 1f - alpha / 255f;
                            source++;
                            target++;
                        }
                        target += rowSkip;
                    }
                }
            }
            // Coverage for the rectangle is the sum over pixels of 1 minus the remaining
            // transparency.
            for (int i = 0; i < transparency.Length; i++)
            {
                coverage += 1f - transparency[i];
            }
        }
        // A rectangle at the origin starts a new measurement and replaces the totals; any other
        // rectangle is added to them.
        if (bounds.X == 0 && bounds.Y == 0)
        {
            coverageSum = coverage;
            pixelCount = (long)bounds.Width * (long)bounds.Height;
            return;
        }
        coverageSum += coverage;
        pixelCount += (long)bounds.Width * (long)bounds.Height;
    }

    public float GetAverageCoverage()
    {
        // With no SetBounds call this is 0/0 in float and yields NaN.
        return coverageSum / pixelCount;
    }

    /// <summary>
    /// Receives pixel blocks from canvas drawing and keeps a double running total of their
    /// coverage.
    /// </summary>
    private abstract class PixelAccumulator : IRegionFiller
    {
        private double total;

        protected abstract double SumCoverage(int[] pixels, int start, int count);

        public double GetTotal()
        {
            return total;
        }

        private void SetTotal(double value)
        {
            total = value;
        }

        public void FillRegion(Rectangle area, int[] pixels, Point start, Point end)
        {
            // The count is capped at the smaller of the buffer length and the area size, so the
            // sum never reads past the array.
            SetTotal(GetTotal() + SumCoverage(pixels, 0, Math.Min(pixels.Length, area.Width * area.Height)));
        }
    }

    /// <summary>
    /// Treats pixels exactly equal to the background ARGB as uncovered; all others contribute
    /// alpha/255.
    /// </summary>
    private sealed class ColorKeyAccumulator : PixelAccumulator
    {
        private readonly int backgroundArgb;

        public ColorKeyAccumulator(int backgroundArgb)
        {
            this.backgroundArgb = backgroundArgb;
        }

        protected override double SumCoverage(int[] pixels, int start, int count)
        {
            double sum = 0d;
            for (int end = start + count, i = start; i < end; i++)
            {
                int alpha = backgroundArgb == pixels[i] ? 0 : pixels[i] >> 24 & 255;
                sum += alpha / 255d;
            }
            return sum;
        }
    }

    /// <summary>
    /// Counts every pixel by its alpha alone, alpha/255 each.
    /// </summary>
    private sealed class AlphaAccumulator : PixelAccumulator
    {
        protected override double SumCoverage(int[] pixels, int start, int count)
        {
            double sum = 0d;
            for (int end = start + count, i = start; i < end; i++)
            {
                int alpha = pixels[i] >> 24 & 255;
                sum += alpha / 255d;
            }
            return sum;
        }
    }
}
