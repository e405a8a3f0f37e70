/*
 * Turns a binary ImageMask into a grayscale mask with a soft edge. Feather checks the settings and
 * returns a plain conversion when feathering is off. Otherwise Build copies the mask and sets
 * opaque pixels to 255. For each transparent pixel inside the mask inflated by about size times
 * √2, Build averages neighbour opacities over a disc of radius size. The disc is built once per
 * Build, and each pixel's sums go through a FeatherAccumulator passed by ref.
 */
using SelneNo;
using SelneNo.MagicWand.ImageMasks;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal sealed class FeatheredMaskBuilder
{
    private readonly ImageMask mask;

    private readonly FeatheringMode mode;

    private readonly int size;

    private FeatheredMaskBuilder(ImageMask imageMask, FeatheringSettings featheringSettings)
    {
        this.mask = imageMask;
        this.mode = featheringSettings.Mode;
        this.size = featheringSettings.Size;
    }

    public static ImageGrayscaleMask Feather(ImageMask imageMask, FeatheringSettings featheringSettings)
    {
        if (featheringSettings == null)
        {
            // A null settings argument is replaced by a default FeatheringSettings.
            featheringSettings = new FeatheringSettings();
        }

        if (featheringSettings.Size < 0)
        {
            throw new System.ArgumentOutOfRangeException(
                StringTable.GetString(1522793064),
                new System.ArgumentOutOfRangeException(StringTable.GetString(1522793016)));
        }

        // Mode None or size 0 skips all neighbourhood work.
        if (featheringSettings.Mode == FeatheringMode.None || featheringSettings.Size == 0)
        {
            return ImageGrayscaleMask.FromImageMask(imageMask);
        }

        var converter = new FeatheredMaskBuilder(imageMask, featheringSettings);
        return converter.Build();
    }

    private ImageGrayscaleMask Build()
    {
        //Creating the mask
        var grayscaleMask = ImageGrayscaleMask.CopyFromMask(mask);

        //Creating inflated mask
        //We need it to ignore points outside of the mask bounds during the calculations

        var boundsToProcess = this.GetBoundsToProcess(this.size);
        var structuringElementPoints = this.CreateStructuringElement(this.size);
        var inflatedImageMask = this.mask.Clone() as ImageMask;
        // Inflating by size times 1.4142, rounded (size 5 gives 7), limits which transparent
        // pixels are computed. Pixels outside the inflated mask keep the value copied from the
        // mask.
        inflatedImageMask.Inflate(Convert.ToInt32(this.size * 1.4142));

        for (var y = boundsToProcess.Top; y < boundsToProcess.Bottom; y++)
        {
            for (var x = boundsToProcess.Left; x < boundsToProcess.Right; x++)
            {
                if (this.mask.IsOpaque(x, y))
                {
                    grayscaleMask[x, y] = 255;
                }
                else if (inflatedImageMask.IsOpaque(x, y))
                {
                    grayscaleMask[x, y] = this.ComputeOpacity(x, y, structuringElementPoints);
                }
            }
        }

        return grayscaleMask;
    }

    /// <summary>
    /// Grows the selection by radius on every side, then clips it to the mask's full bounds. For
    /// example, a selection of (10,10,20,20) with radius 5 becomes (5,5,30,30) if that still fits.
    /// </summary>
    private Rectangle GetBoundsToProcess(int radius)
    {
        var boundsToProcess = this.mask.SelectionBounds;
        boundsToProcess.Inflate(radius, radius);
        boundsToProcess.Intersect(this.mask.Bounds);
        return boundsToProcess;
    }

    /// <summary>
    /// MathematicallyCorrect returns the plain mean opacity of the samples. Adjusted, and any other
    /// mode, returns the larger of twice the plain mean and twice the weighted mean, capped at 255.
    /// All division is integer division; for example, plain mean 60 and weighted mean 100 give
    /// min(200,255) = 200.
    /// </summary>
    private byte ComputeOpacity(int x, int y, List<IntTriple> structuringElement)
    {
        FeatherAccumulator processedPixelsParameters;
        processedPixelsParameters.x = x;
        processedPixelsParameters.owner = this;
        processedPixelsParameters.y = y;
        processedPixelsParameters.opacitySum = 0;
        processedPixelsParameters.sampleCount = 0;
        processedPixelsParameters.weightedSum = 0;
        processedPixelsParameters.weightSum = 0;
        this.Accumulate(structuringElement, ref processedPixelsParameters);
        switch (this.mode)
        {
            case FeatheringMode.MathematicallyCorrect:
                return (byte)(processedPixelsParameters.opacitySum / processedPixelsParameters.sampleCount);
            case FeatheringMode.Adjusted:
            default:
                var alpha = 2 * processedPixelsParameters.opacitySum / processedPixelsParameters.sampleCount >
                              2 * processedPixelsParameters.weightedSum / processedPixelsParameters.weightSum
                                  ? 2 * processedPixelsParameters.opacitySum / processedPixelsParameters.sampleCount
                                  : 2 * processedPixelsParameters.weightedSum / processedPixelsParameters.weightSum;
                return (byte)(alpha > 255 ? 255 : alpha);
        }
    }

    /// <summary>
    /// Each row y in -r..r spans |x| up to floor(√(r²−y²)), which forms a disc. The weight depends
    /// on d = max(|x|,|y|): 10r at d=1, 5r at d=2, and r+1−d otherwise. So the centre gets r+1, and
    /// for r=3 the ring d=3 gets 1.
    /// </summary>
    private List<IntTriple> CreateStructuringElement(int r)
    {
        var output = new List<IntTriple>();
        for (var y = -1 * r; y <= r; y++)
        {
            var dx = (int)Math.Sqrt(r * r - y * y);
            for (var x = -1 * dx; x <= dx; x++)
            {
                var center = Math.Abs(y) > Math.Abs(x) ? Math.Abs(y) : Math.Abs(x);
                int weight;
                switch (center)
                {
                    case 1:
                        weight = 10 * r;
                        break;
                    case 2:
                        weight = 5 * r;
                        break;
                    default:
                        weight = r + 1 - center;
                        break;
                }

                output.Add(new IntTriple(x, y, weight));
            }
        }

        return output;
    }

    private void Accumulate(List<IntTriple> r, ref FeatherAccumulator n)
    {
        foreach (var rpt in r)
        {
            // Offsets falling outside 0..Width-1 or 0..Height-1 are skipped, so edge pixels
            // average fewer samples instead of counting outside pixels as transparent.
            if (n.x + rpt.First >= 0 && n.x + rpt.First < this.mask.Width &&
                  n.y + rpt.Second >= 0 && n.y + rpt.Second < this.mask.Height)
            {
                var a = this.mask.GetByteOpacity(
                    n.x + rpt.First, n.y + rpt.Second);
                n.weightedSum += rpt.Third * a;
                n.weightSum += rpt.Third;
                n.opacitySum += a;
                n.sampleCount++;
            }
        }
    }

    /// <summary>
    /// Auto layout lets the runtime order the fields. Passing the struct by ref to Accumulate makes
    /// its sums build up in ComputeOpacity's own copy.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    private struct FeatherAccumulator
    {
        public int x;

        public FeatheredMaskBuilder owner;

        public int y;

        public int weightedSum;

        public int weightSum;

        public int opacitySum;

        public int sampleCount;
    }
}
