/*
 * Brightens an image by stretching one brightness channel so that a high percentile of its
 * histogram is pulled up toward a target white level. In grayscale mode, each pixel is reduced to
 * weighted luminance, stretched, and written back as opaque gray. In colour mode, the ARGB
 * channels are split and each pixel is converted with ColorSpaceConverter4.RgbToLab. Only the
 * lightness is stretched before converting back and merging. StretchChannel edits its byte array
 * in place, and both paths take their size from GetBounds, so the bounds must be set and must fit
 * both lists.
 */
using System;
using System.Threading.Tasks;
using SelneNo.ImageFilters.FilterOptions;


internal sealed class AdaptiveWhiteStretchFilter : PixelBufferSource
{
    private readonly bool isGrayscale;
    private readonly int lowPercentile;
    private readonly int highPercentile;
    private readonly int targetWhite;
    /// <summary>
    /// Upper limit on the stretch factor, so a dark image with a narrow histogram is not amplified
    /// without bound.
    /// </summary>
    private readonly float maxScale;

    /// <summary>
    /// Only AdaptiveWhiteStretchFilterOptions is accepted: any other options type, or null, fails
    /// the cast and throws ArgumentNullException.
    /// </summary>
    public AdaptiveWhiteStretchFilter(FilterOptionsBase options)
        : base(options)
    {
        var stretchOptions = options as AdaptiveWhiteStretchFilterOptions;
        if (stretchOptions == null)
        {
            throw new ArgumentNullException(nameof(options), "Invalid options type.");
        }

        this.isGrayscale = stretchOptions.IsGrayscale;
        this.lowPercentile = stretchOptions.LowPercentile;
        this.highPercentile = stretchOptions.HighPercentile;
        this.targetWhite = stretchOptions.TargetWhite;
        this.maxScale = stretchOptions.MaxScale;
    }

    protected override void MergePixels(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> destination)
    {
        if (source == null || destination == null)
        {
            throw new ArgumentNullException("source");
        }

        if (this.isGrayscale)
        {
            this.ProcessGrayscale(source, destination, this.GetBounds());
        }
        else
        {
            this.ProcessColor(source, destination, this.GetBounds());
        }
    }

    private void ProcessGrayscale(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> destination, SelneNo.Rectangle bounds)
    {
        // Only the first width*height entries are read and written; a list shorter than that
        // throws, and any entries beyond it are left untouched.
        int width = bounds.Width, height = bounds.Height, count = width * height;
        if (source.Count < count || destination.Count < count)
        {
            throw new ArgumentException("Invalid rectangle size.");
        }

        var sourceColors = source;
        var luminance = new byte[count];
        // Each iteration reads and writes only its own index, so the iterations do not depend on
        // each other's order.
        Parallel.For(0, count, index =>
        {
            int color = sourceColors[index];
            // The byte casts keep the low 8 bits of each shift, and alpha is dropped; 0xFF336699
            // gives red 0x33, green 0x66 and blue 0x99.
            byte red = (byte)(color >> 16);
            byte green = (byte)(color >> 8);
            byte blue = (byte)color;
            // The weights sum to 1, so the result stays within 0..255 and is truncated; red 200,
            // green 100 and blue 50 give 124.2, stored as 124.
            luminance[index] = (byte)(0.299 * red + 0.587 * green + 0.114 * blue);
        });

        this.StretchChannel(luminance, width, height);

        var destinationColors = destination;
        Parallel.For(0, count, index =>
        {
            byte gray = luminance[index];
            // Alpha is forced to 0xFF, and the stretched gray is copied into all three colour
            // bytes.
            destinationColors[index] = unchecked((int)0xFF000000) | gray << 16 | gray << 8 | gray;
        });
    }

    private void ProcessColor(System.Collections.Generic.IList<int> source, System.Collections.Generic.IList<int> destination, SelneNo.Rectangle bounds)
    {
        int width = bounds.Width, height = bounds.Height, count = width * height;
        if (source.Count < count || destination.Count < count)
        {
            throw new ArgumentException("Invalid rectangle size.");
        }

        ColorSpaceConverter4.SplitArgbChannels(source, bounds, out byte[] red, out byte[] green, out byte[] blue);
        var lightness = new byte[count];
        var saturation = new float[count];
        var hue = new float[count];
        Parallel.For(0, count, index =>
        {
            ColorSpaceConverter4.RgbToLab(red[index], green[index], blue[index], out float lightnessValue, out float saturationValue, out float hueValue);
            // Lightness is scaled onto 0..255 for the histogram and clamped, so 40 becomes 102. It
            // is stored as a byte, so the round trip loses fractional precision.
            lightness[index] = (byte)GeometryHelper3.Clamp(lightnessValue * 2.55f, 0, 255);
            saturation[index] = saturationValue;
            hue[index] = hueValue;
        });

        this.StretchChannel(lightness, width, height);

        byte[] resultRed = new byte[count];
        byte[] resultGreen = new byte[count];
        byte[] resultBlue = new byte[count];

        Parallel.For(0, count, index =>
        {
            // Dividing by 2.55 undoes the scaling; saturation and hue pass through unchanged, so
            // only brightness moves.
            ColorSpaceConverter4.LabToRgb(lightness[index] / 2.55f, saturation[index], hue[index], out byte redValue, out byte greenValue, out byte blueValue);
            resultRed[index] = redValue;
            resultGreen[index] = greenValue;
            resultBlue[index] = blueValue;
        });

        ColorSpaceConverter4.MergeArgbChannels(resultRed, resultGreen, resultBlue, destination, bounds);
    }

    /// <summary>
    /// Builds a 256-bin histogram of the first width*height values and finds the low and high
    /// percentile levels. If needed, it then maps values linearly, so that the low level stays
    /// fixed and the high level lands near targetWhite.
    /// </summary>
    private void StretchChannel(byte[] channel, int width, int height)
    {
        int level, highValue, total, index, accumulated;
        int[] histogram = new int[256];
        total = width * height;
        for (index = 0; index < total; index++)
        {
            histogram[channel[index]]++;
        }

        // The long arithmetic keeps total*percentile from overflowing int. For 1000 pixels,
        // percentiles 1 and 99 give counts of 10 and 990.
        int lowCount = (int)((long)total * this.lowPercentile / 100);
        int highCount = (int)((long)total * this.highPercentile / 100);
        accumulated = 0;
        int lowValue = 0;
        bool lowFound = false;
        highValue = 255;
        for (level = 0; level < 256; level++)
        {
            accumulated += histogram[level];
            // The first level whose running count reaches lowCount becomes lowValue.
            if (accumulated >= lowCount && !lowFound)
            {
                lowValue = level;
                lowFound = true;
            }

            // highValue is the first level whose running count reaches highCount, and the scan
            // stops there. If that happens before lowCount is reached, lowValue stays 0.
            if (accumulated >= highCount)
            {
                highValue = level;
                break;
            }
        }

        // Forces a spread of at least 10 levels, so the scale stays bounded; low 120 and high 125
        // become low 120 and high 130.
        if (highValue <= lowValue + 10)
        {
            highValue = Math.Min(lowValue + 10, 255);
        }

        // Channels whose high percentile already reaches targetWhite are left unchanged.
        if (highValue < this.targetWhite)
        {
            // With targetWhite 240, low 20 and high 200, the scale is 220/180, about 1.222, and is
            // then capped at maxScale.
            float scale = (float)(this.targetWhite - lowValue) / (highValue - lowValue + 1e-6f);
            scale = Math.Min(scale, this.maxScale);
            Parallel.For(0, total, new Action<int>(pixel =>
            {
                // Adding 0.5 rounds the result. With the scale above, 200 maps to 240.5 and
                // becomes 240, while values below lowValue move further down and clamp at 0.
                int value = (int)((channel[pixel] - lowValue) * scale + lowValue + 0.5f);
                value = GeometryHelper3.Clamp(value, 0, 255);
                // No stretched value may exceed targetWhite, even after clamping to 255.
                if (value > this.targetWhite)
                {
                    value = this.targetWhite;
                }

                channel[pixel] = (byte)value;
            }));
        }
    }
}
