/*
 * Builds a length-by-length motion-blur kernel for the deconvolution base: a line of cells at the
 * given angle, weighted by an exponential falloff and scaled so the weights sum to one. The
 * constructor rejects any options that are not MotionWienerFilterOptions.
 */
using Aspose.PSD.ImageFilters.FilterOptions;
using System;

/// Class for Motion filter
internal sealed class MotionWienerFilter : DeconvolutionFilterBase
{
    public MotionWienerFilter(FilterOptionsBase options)
        : base(options)
    {
        if (!(options is MotionWienerFilterOptions))
        {
            throw new ArgumentException("You should use MotionWienerFilterOptions to configure filter");
        }
    }

    /// Get filter core.
    protected override Complex2[,] CreateKernel()
    {
        MotionWienerFilterOptions opts = (MotionWienerFilterOptions)this.options;
        int length = opts.Length;
        double smooth = opts.Smooth;
        var angle = Math.PI * opts.Angle / 180;
        var ag_sin = Math.Sin(angle);
        var ag_cos = Math.Cos(angle);

        // These offsets center the line in the grid. For example, with angle 0 and length 5,
        // center_y is 0 and center_x is 2, so the cells are [0..4, 2].
        double center_y = (length - 1 - ag_cos * (length - 1)) / 2;
        double center_x = (length - 1 - ag_sin * (length - 1)) / 2;
        double smSq = 1 / (2 * smooth * smooth * Math.PI);
        double sum = 0;

        var filter = new Complex2[length, length];
        for (int i = 0; i < length; i++)
        {
            // pixel runs from length down to 1, so the lowest weight is at i = 0 and the highest
            // is at the last cell.
            var pixel = length - i;
            var x = (int)Math.Round(ag_cos * i + center_y);
            var y = (int)Math.Round(ag_sin * i + center_x);
            filter[x, y] = new Complex2(Math.Exp(-smSq * pixel * pixel), 0);
            sum += filter[x, y].Re;
        }

        // If smooth is 0, smSq is infinite and every weight becomes 0; using a sum of 1 avoids
        // dividing by zero.
        if (sum == 0)
        {
            sum = 1;
        }

        // Normalize all items
        for (int i = 0; i < length; i++)
        {
            for (int j = 0; j < length; j++)
            {
                filter[j, i] /= sum;
            }
        }

        return filter;
    }
}
