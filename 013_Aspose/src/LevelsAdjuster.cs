/*
 * Stretches each color channel of an image by a gain derived from that channel's own percentiles.
 * The constructor reads five parameters from a dG options object. ApplyLevels splits the pixels
 * into red, green and blue arrays in parallel, computes low and high percentiles per channel,
 * bounds the gain, and then rebuilds the pixels in parallel. Alpha is kept, and channel values
 * below a threshold are left unchanged. Per-call data lives in a ChannelWorkspace, so the filter's
 * fields are only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

internal sealed class LevelsAdjuster : ImageFilterBase
{
    private readonly int brightness;
    private readonly int decoded;
    private readonly float threshold;
    private readonly int center;
    private readonly int range;

    public LevelsAdjuster(ColorSpaceOptions root) : base(root)
    {
        // Only a dG supplies the parameters; null or any other options type raises
        // ArgumentNullException.
        var transform = root as dG;
        if (transform == null)
        {
            throw new ArgumentNullException(nameof(root), "To apply Brightness, transform with name and arguments must be provided");
        }

        this.center = transform.c();
        this.brightness = transform.v();
        this.decoded = transform.d();
        this.threshold = transform.ljt();
        this.range = transform.t();
    }

    protected override void ApplyLevels(IList<int> inputPicsels, IList<int> outputPicsels)
    {
        if (inputPicsels == null || outputPicsels == null)
        {
            throw new ArgumentNullException("Vectors of pixels have not been initialized ");
        }

        ApplyLevels(inputPicsels, outputPicsels, ((ContextSource)this).d());
    }

    private void ApplyLevels(IList<int> inputPicsels, IList<int> outputPicsels, BlockRegion tr)
    {
        var transform = new ChannelWorkspace()
                       {
                           source = inputPicsels, 
                           destination = outputPicsels
                       };
        // The pixel count is tr.c() * tr.t(). Both lists must hold at least that many entries, and
        // any extra entries are ignored.
        var frameCapacity = tr.c() * tr.t();
        if (transform.source.Count < frameCapacity
            || transform.destination.Count < frameCapacity)
        {
            throw new ArgumentException("There are less pixels than Width * Height");
        }
        transform.red = new int[frameCapacity];
        transform.green = new int[frameCapacity];
        transform.blue = new int[frameCapacity];
        // Each index writes only its own slot, so the parallel split needs no locking.
        Parallel.For(0, frameCapacity, transform.SplitChannels);
        // High points use the percentile given by decoded, and low points the one given by center.
        int maxR = PercentileCalculator.BytePercentile(transform.red, frameCapacity, this.decoded);
        int maxG = PercentileCalculator.BytePercentile(transform.green, frameCapacity, this.decoded);
        int maxB = PercentileCalculator.BytePercentile(transform.blue, frameCapacity, this.decoded);

        transform.minRed = PercentileCalculator.BytePercentile(transform.red, frameCapacity, this.center);
        transform.minGreen = PercentileCalculator.BytePercentile(transform.green, frameCapacity, this.center);
        transform.minBlue = PercentileCalculator.BytePercentile(transform.blue, frameCapacity, this.center);

        float minDeltaRgb = maxR - transform.minRed;
        float minDeltaRGb = maxG - transform.minGreen;
        float minDeltaRGB = maxB - transform.minBlue;
        // The gain's upper bound stays 1.15 unless every channel spans at least 50 between its
        // points; for example, spreads of 60, 55 and 40 keep 1.15.
        float screeningFactor = 1.15f;
        if (Math.Min(minDeltaRgb, Math.Min(minDeltaRGb, minDeltaRGB)) >= 50)
        {
            screeningFactor = this.threshold;
        }
        // Gain is brightness over the high point. The tiny addend keeps a high point of 0 from
        // dividing by zero, and MathClamp.d then receives bounds 1 and screeningFactor.
        transform.gainRed = this.brightness / (maxR + 0.000001f);
        transform.gainGreen = this.brightness / (maxG + 0.000001f);
        transform.gainBlue = this.brightness / (maxB + 0.000001f);

        transform.gainRed = MathClamp.d(transform.gainRed, 1, screeningFactor);
        transform.gainGreen = MathClamp.d(transform.gainGreen, 1, screeningFactor);
        transform.gainBlue = MathClamp.d(transform.gainBlue, 1, screeningFactor);
        // A channel value below its minimum plus range is written back unchanged.
        transform.thresholdRed = transform.minRed + this.range;
        transform.thresholdGreen = transform.minGreen + this.range;
        transform.thresholdBlue = transform.minBlue + this.range;
        Parallel.For(0, frameCapacity, transform.MergeChannels);
    }

    /// <summary>
    /// Holds the per-call arrays and factors read by the two parallel callbacks.
    /// </summary>
    private sealed class ChannelWorkspace
    {
        public IList<int> source;

        public int[] red;

        public int[] green;

        public int[] blue;

        public int minRed;

        public float gainRed;

        public int minGreen;

        public float gainGreen;

        public int minBlue;

        public float gainBlue;

        public int thresholdRed;

        public int thresholdGreen;

        public int thresholdBlue;

        public IList<int> destination;

        internal void SplitChannels(int i)
        {
            var pixel = this.source[i];
            this.red[i] = (pixel >> 16) & 0xff;
            this.green[i] = (pixel >> 8) & 0xff;
            this.blue[i] = pixel & 0xff;
        }

        internal void MergeChannels(int i)
        {
            // Alpha is never split out, so it is read again from the source pixel here.
            var alpha = (this.source[i] >> 24) & 0xff;
            var red = this.red[i];
            var green = this.green[i];
            var blue = this.blue[i];
            // (v - min) * gain + min stretches values away from the minimum; for example, min 20,
            // gain 1.1 and v 120 give 130, which then passes to MathClamp.d with 0 and 255.
            red = (int)MathClamp.d((red - this.minRed) * this.gainRed + this.minRed, 0, 255);
            green = (int)MathClamp.d((green - this.minGreen) * this.gainGreen + this.minGreen, 0, 255);
            blue = (int)MathClamp.d((blue - this.minBlue) * this.gainBlue + this.minBlue, 0, 255);
            // These checks override the stretched value, so dark values keep their input.
            if (this.red[i] < this.thresholdRed)
            {
                red = this.red[i];
            }
            if (this.green[i] < this.thresholdGreen)
            {
                green = this.green[i];
            }
            if (this.blue[i] < this.thresholdBlue)
            {
                blue = this.blue[i];
            }

            // The result is repacked as ARGB, with alpha taken from the source pixel.
            this.destination[i] = (alpha << 24) | (red << 16) | (green << 8) | blue;
        }
    }
} 
