/*
 * Converts rows of CMYK, CMYK-with-alpha and three-channel source pixels into interleaved output
 * bytes, and provides the weight, centre and scoring steps of a palette fit that assigns known
 * colours to palette clusters. Every row converter starts source row j at bufferOffset +
 * SourceStride * j and output row j at position + imageRowSize * j. The lookup-based converters
 * mix three channels through 256-entry sections of LookupTable. In PaletteWeightSolver, every step
 * only visits known-colour indices for which KnownColorValuesContain is true. Each ColorCluster
 * holds a cluster centre plus its per-colour weights, which the CalculateWeights methods write and
 * ResetAccumulators, SearchPalette and FillColorValues read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

/// <summary>
/// Converts CMYK to RGB and then mixes the RGB through the same fixed-point LookupTable sums as the
/// YCC converter. Because c = 1 - C/255, the term 255 * (1 - c) * (1 - k) equals C * K / 255. For
/// example, C = 255 and K = 128 give 128.
/// </summary>
internal sealed class CmykToRgbConverter3 : LookupConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int bufferIndex, ipos;

        for (int j = 0; j < height; j++)
        {
            // offsets
            int rowStart = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;

            for (int i = 0; i < width; i++)
            {
                // Pixels are ChannelsCount bytes apart, but only the first four bytes of each are
                // read, so any extra channel is skipped.
                bufferIndex = i * ColorModel.ChannelsCount + rowStart;
                double c = 1.0 - buffer[bufferIndex++] / 255.0;
                double m = 1.0 - buffer[bufferIndex++] / 255.0;
                double y = 1.0 - buffer[bufferIndex++] / 255.0;
                double k = 1.0 - buffer[bufferIndex] / 255.0;

                byte r = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - c) * (1.0 - k)));
                byte g = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - m) * (1.0 - k)));
                byte b = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - y) * (1.0 - k)));

                image[ipos++] = (byte)((LookupTable[r] + LookupTable[g + 256] + LookupTable[b + 512]) >> 16);
                image[ipos++] = (byte)((LookupTable[r + 768] + LookupTable[g + 1024] + LookupTable[b + 1280]) >> 16);
                image[ipos++] = (byte)((LookupTable[r + 1280] + LookupTable[g + 1536] + LookupTable[b + 1792]) >> 16);
            }
        }
    }
}

/// <summary>
/// Applies the same CMYK formula as CmykToRgbConverter3 but writes the RGB values directly,
/// followed by a fourth output byte.
/// </summary>
internal sealed class CmykAlphaConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int bufferIndex, ipos;
        bool hasAlpha = ColorModel.ChannelsCount == 5;

        for (int j = 0; j < height; j++)
        {
            // offsets
            int rowStart = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;

            for (int i = 0; i < width; i++)
            {
                bufferIndex = i * ColorModel.ChannelsCount + rowStart;
                double c = 1.0 - buffer[bufferIndex++] / 255.0;
                double m = 1.0 - buffer[bufferIndex++] / 255.0;
                double y = 1.0 - buffer[bufferIndex++] / 255.0;
                // After this read, bufferIndex points at the fifth byte of the pixel, which the
                // alpha step reads.
                double k = 1.0 - buffer[bufferIndex++] / 255.0;

                image[ipos++] = (byte)ClampValue(255.0 * (1.0 - c) * (1.0 - k), 0, 255);
                image[ipos++] = (byte)ClampValue(255.0 * (1.0 - m) * (1.0 - k), 0, 255);
                image[ipos++] = (byte)ClampValue(255.0 * (1.0 - y) * (1.0 - k), 0, 255);
                // The fifth channel becomes the alpha value only when ChannelsCount is exactly 5;
                // otherwise the output is opaque.
                image[ipos++] = hasAlpha ? buffer[bufferIndex] : (byte)255;
            }
        }
    }

    /// <summary>
    /// Returns min below the range and max above it. A NaN fails both comparisons and is returned
    /// unchanged.
    /// </summary>
    private static double ClampValue(double value, double min, double max)
    {
        return value < min ? min : value > max ? max : value;
    }
}

/// <summary>
/// Reads packed 3-byte pixels with no padding byte. Each output channel is built from three
/// LookupTable sections, with the third source byte indexing the first section.
/// </summary>
internal sealed class YccToRgbConverter : LookupConverterBase
{
    protected override void ConvertRows(byte[] buffer, int bufferOffset, int bufferRowSize, int width, int height, byte[] image, int position, int imageRowSize)
    {
        int bufferIndex, ipos;

        for (int j = 0; j < height; j++)
        {
            // offsets
            bufferIndex = bufferOffset + SourceStride * j;
            ipos = j * imageRowSize + position;

            // writing
            for (int i = 0; i < width; i++)
            {
                byte c0 = buffer[bufferIndex++];
                byte c1 = buffer[bufferIndex++];
                byte c2 = buffer[bufferIndex++];

                image[ipos++] = (byte)((LookupTable[c2] + LookupTable[c1 + 256] + LookupTable[c0 + 512]) >> 16);
                image[ipos++] = (byte)((LookupTable[c2 + 768] + LookupTable[c1 + 1024] + LookupTable[c0 + 1280]) >> 16);
                image[ipos++] = (byte)((LookupTable[c2 + 1280] + LookupTable[c1 + 1536] + LookupTable[c0 + 1792]) >> 16);
            }
        }
    }
}

internal sealed partial class PaletteWeightSolver : AutoMaskingBase
{
    /// <summary>
    /// Saving this solver always throws NotSupportedException, using a message taken from
    /// ResourceStrings.
    /// </summary>
    public override void Save(BinaryWriter writer)
    {
        throw new NotSupportedException(ResourceStrings.GetString(-1713413350));
    }

    /// <summary>
    /// For each used colour index, the method rescales the palette's weights to the range 0 to 1
    /// and then divides them by their total so they sum to 1. It writes them back and stores the
    /// largest one in colorValues. For example, weights 2, 4 and 6 become 0, 0.5 and 1, then 0, 1/3
    /// and 2/3, and colorValues gets 2/3.
    /// </summary>
    private void FillColorValues(ColorCluster[] palette, IList<double> colorValues)
    {
        int colorCount = colorValues.Count;
        for (int plane = 0; plane < colorCount; plane++)
        {
            // Skip unused colors
            if (!KnownColorValuesContain(plane))
            {
                continue;
            }

            double major = double.MinValue, minor = double.MaxValue;

            int i;
            double[] weights = new double[palette.Length];
            for (i = 0; i < palette.Length; i++)
            {
                weights[i] = palette[i].WeightedColorValues[plane];

                if (major < weights[i])
                    major = weights[i];

                if (minor > weights[i])
                    minor = weights[i];
            }

            double weightTotal = 0;

            for (i = 0; i < palette.Length; i++)
            {
                // When every weight for this colour is equal, this is 0/0, so each value and
                // weightTotal become NaN. The NaN total fails the > 0 test, all weights are set to
                // 0, and colorValues gets 0.
                weights[i] = (weights[i] - minor) / (major - minor);
                weightTotal += weights[i];
            }
            major = 0;
            if (weightTotal > 0)
            {
                for (i = 0; i < palette.Length; i++)
                {
                    weights[i] /= weightTotal;

                    if (major < weights[i])
                        major = weights[i];

                    palette[i].WeightedColorValues[plane] = weights[i];
                }
            }
            else
            {
                for (i = 0; i < palette.Length; i++)
                {
                    palette[i].WeightedColorValues[plane] = 0;
                }
            }
            colorValues[plane] = major;
        }
    }

    /// <summary>
    /// Sets each cluster's weight for a colour to its distance from that colour. A distance of
    /// exactly 0 is replaced by 0.0001 so that no weight is zero.
    /// </summary>
    private void CalculateWeightsPowColor(ColorCluster[] palette)
    {
        // Loop through the known colors
        int colorCount = GetKnownColorCount();
        for (int color = 0; color < colorCount; color++)
        {
            // Skip unused colors
            if (!KnownColorValuesContain(color))
            {
                continue;
            }
            int knownColor = GetKnownColorValue(color);

            double minimumWeight = 0.0001;

            for (int index = 0; index < palette.Length; index++)
            {
                double y = palette[index].DistanceTo(Color.FromArgb(knownColor));
                palette[index].WeightedColorValues[color] = y > 0 ? y : minimumWeight;
            }
        }
    }

    /// <summary>
    /// Sets each cluster's weight for a colour to 1 / (sum over j of d_i / d_j) squared, so nearer
    /// clusters get larger weights. For distances 1 and 3, the sums are 4/3 and 4, giving weights
    /// 0.5625 and 0.0625.
    /// </summary>
    private void CalculateWeightsPowNegative(ColorCluster[] palette)
    {
        // Loop through the known colors
        int colorCount = GetKnownColorCount();
        // This buffer is shared across colours, and every slot is overwritten before it is read
        // for each colour.
        double[] distances = new double[palette.Length];
        for (int color = 0; color < colorCount; color++)
        {
            // Skip unused colors
            if (!KnownColorValuesContain(color))
            {
                continue;
            }
            int knownColor = GetKnownColorValue(color);

            // Loop through the palette entries
            for (int index = 0; index < palette.Length; index++)
            {
                distances[index] = palette[index].DistanceTo(Color.FromArgb(knownColor));
                // Distances below 1 are replaced by 0.0001, in the numerator and in the divisors
                // alike, so no divisor is zero.
                distances[index] = distances[index] < 1 ? 0.0001 : distances[index];
            }

            // Loop through the palette entries again to set the weights
            for (int index = 0; index < palette.Length; index++)
            {
                // Despite its name, this holds the distance of the current cluster, which is the
                // numerator for every ratio in the sum.
                double minimumWeight = distances[index];
                double sum = 0;

                // Figure the total weights
                for (int dcolor = 0; dcolor < palette.Length; dcolor++)
                    sum += minimumWeight / distances[dcolor];

                // Calculate the weight
                palette[index].WeightedColorValues[color] = 1 / (sum * sum);
            }
        }
    }

    /// <summary>
    /// Scores the fit as the sum of weight squared times distance squared over every used colour
    /// and cluster. Lower is closer, and the result is 0 when no colour is used.
    /// </summary>
    private double SearchPalette(ColorCluster[] palette)
    {
        double distance = 0;

        int colorCount = GetKnownColorCount();
        for (int color = 0; color < colorCount; color++)
        {
            // Skip unused colors
            if (!KnownColorValuesContain(color))
            {
                continue;
            }
            int knownColor = GetKnownColorValue(color);

            for (int index = 0; index < palette.Length; index++)
            {
                double temporaryPow = palette[index].WeightedColorValues[color];
                double temporaryDistance = palette[index].DistanceTo(Color.FromArgb(knownColor));

                distance += temporaryPow * temporaryPow * temporaryDistance * temporaryDistance;
            }
        }

        return distance;
    }

    /// <summary>
    /// Moves each cluster centre to the mean of the used known colours, weighted by the square of
    /// its weights. Reset must run first because it zeroes the centre fields that Accumulate sums
    /// into. Finish must run only after every colour has been accumulated.
    /// </summary>
    private void ResetAccumulators(ColorCluster[] palette)
    {
        int colorCount = GetKnownColorCount();
        // Reset the accumulators
        foreach (ColorCluster bucket in palette)
        {
            bucket.Reset();
        }

        // Calculate the center of the regions based on weights
        for (int color = 0; color < colorCount; color++)
        {
            // Skip unused colors
            if (!KnownColorValuesContain(color))
            {
                continue;
            }
            int knownColor = GetKnownColorValue(color);

            for (int plane = 0; plane < palette.Length; plane++)
            {
                palette[plane].Accumulate(Color.FromArgb(knownColor), color);
            }
        }

        foreach (ColorCluster bucket in palette)
        {
            bucket.Finish();
        }
    }

    /// <summary>
    /// Gives each used colour to the first palette entry whose weight lies within 0.0001 of
    /// colorValues[index]. When FillColorValues produced colorValues, this is the entry with the
    /// largest normalised weight, and the first one wins a tie.
    /// </summary>
    private void CompletePalette(ColorCluster[] palette, IList<double> colorValues)
    {
        int colorCount = colorValues.Count;
        for (int index = 0; index < colorCount; index++)
        {
            if (!KnownColorValuesContain(index))
            {
                continue;
            }
            double colorValue = colorValues[index];
            bool searching = true;

            // Find the first palette entry matching this color value
            for (int plane = 0; searching && plane < palette.Length; plane++)
            {
                if (Math.Abs((palette[plane].WeightedColorValues[index] - colorValue)) < 0.0001)
                {
                    SetPaletteToKnownColorValues(index, plane);
                    searching = false;
                }
            }
        }
    }

    private sealed partial class ColorCluster : IDisposable
    {
        /// <summary>
        /// The weights list is kept by reference and indexed by known-colour index, so changes
        /// through WeightedColorValues reach the caller's list.
        /// </summary>
        public ColorCluster(Color color, IList<double> colorValues)
        {
            this.WeightedColorValues = colorValues;
            alphaValue = color.A;
            redValue = color.R;
            greenValue = color.G;
            blueValue = color.B;
        }

        /// <summary>
        /// Euclidean distance over red, green, blue and alpha. For example, differences of 3 in red
        /// and 4 in green with equal blue and alpha give 5.
        /// </summary>
        public double DistanceTo(Color other)
        {
            double alpha = alphaValue - other.A;
            double red = redValue - other.R;
            double green = greenValue - other.G;
            double blue = blueValue - other.B;

            double ret = Math.Sqrt(((red * red) + (green * green) + (blue * blue)) + (alpha * alpha));

            return ret;
        }

        public void Dispose()
        {
            ArrayUtility.FreeMemory<double>(this.WeightedColorValues);
        }

        public void Reset()
        {
            this.redValue = 0.0;
            this.greenValue = 0.0;
            this.blueValue = 0.0;
            this.alphaValue = 0.0;
            this.weightSum = 0.0;
        }

        /// <summary>
        /// Adds the colour scaled by the square of this cluster's weight for that colour index. For
        /// example, a weight of 0.5 adds 0.25 to weightSum and 50 to red for R = 200.
        /// </summary>
        public void Accumulate(Color color, int index)
        {
            double weight = this.WeightedColorValues[index];

            double weightSq = weight * weight;

            this.weightSum += weightSq;
            this.redValue += weightSq * color.R;
            this.greenValue += weightSq * color.G;
            this.blueValue += weightSq * color.B;
            this.alphaValue += weightSq * color.A;
        }

        /// <summary>
        /// Divides each sum by the total weight to give the weighted mean. If weightSum is 0, every
        /// channel becomes NaN, or infinity when its sum is nonzero.
        /// </summary>
        public void Finish()
        {
            this.redValue = this.redValue / this.weightSum;
            this.greenValue = this.greenValue / this.weightSum;
            this.blueValue = this.blueValue / this.weightSum;
            this.alphaValue = this.alphaValue / this.weightSum;
        }
    }
}
