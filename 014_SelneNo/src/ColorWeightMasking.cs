/*
 * Groups the image's pixels into fuzzy color clusters. Each WeightedColorSample holds a center
 * color and a list of per-pixel weights, and the methods update these in turn. Weights come from
 * ARGB distances to every center, centers are recomputed as squared-weight averages of pixel
 * colors, and ComputeObjective scores the fit. NormalizeWeights records each pixel's largest
 * weight, which AssignClusters then needs. Pixels for which HasPixelData is false are skipped by
 * every pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

internal sealed partial class ColorWeightMasking : MaskingAlgorithmBase
{
    public ColorWeightMasking(RasterImage image, MaskingOptions options)
        : base(image, options, false)
    {
    }

    public override void WriteTypeName(BinaryWriter writer)
    {
        throw new NotSupportedException(StringTable.GetString(1522792322));
    }

    /// <summary>
    /// Rescales one pixel's weights across all samples to the 0..1 range and then to a sum of 1,
    /// storing the largest result in maxWeights. Example: weights 2, 5, 8 become 0, 0.5, 1, then 0,
    /// 1/3, 2/3, with 2/3 recorded.
    /// </summary>
    private void NormalizeWeights(WeightedColorSample[] samples, IList<double> maxWeights)
    {
        int index;
        double[] values = new double[samples.Length];
        int count = maxWeights.Count;
        for (int pixel = 0; pixel < count; pixel++)
        {
            if (!HasPixelData(pixel))
            {
                continue;
            }
            double max = double.MinValue;
            double min = double.MaxValue;
            for (index = 0; index < samples.Length; index++)
            {
                values[index] = samples[index].weights[pixel];
                if (max < values[index])
                {
                    max = values[index];
                }
                if (min > values[index])
                {
                    min = values[index];
                }
            }
            double sum = 0;
            for (index = 0; index < samples.Length; index++)
            {
                // When every sample has the same weight, the one-sample case included, max - min
                // is 0 and each value becomes NaN; sum is then NaN, sum > 0 fails, and the pixel's
                // weights and maximum are all set to 0.
                values[index] = (values[index] - min) / (max - min);
                sum += values[index];
            }
            max = 0;
            if (sum > 0)
            {
                for (index = 0; index < samples.Length; index++)
                {
                    values[index] /= sum;
                    if (max < values[index])
                    {
                        max = values[index];
                    }
                    samples[index].weights[pixel] = values[index];
                }
            }
            else
            {
                for (index = 0; index < samples.Length; index++)
                {
                    samples[index].weights[pixel] = 0;
                }
            }
            maxWeights[pixel] = max;
        }
    }

    private void InitializeWeights(WeightedColorSample[] samples)
    {
        int pixel, index;
        double distance;
        int count = GetTotalPixelCount();
        for (pixel = 0; pixel < count; pixel++)
        {
            if (!HasPixelData(pixel))
            {
                continue;
            }
            int argb = GetPixelValue(pixel);
            for (index = 0; index < samples.Length; index++)
            {
                distance = samples[index].DistanceTo(Color.FromArgb(argb));
                // An exact color match gets 0.0001 instead of 0, so no starting weight is zero.
                samples[index].weights[pixel] = distance > 0 ? distance : 0.0001;
            }
        }
    }

    /// <summary>
    /// Computes each weight as 1 divided by the square of the sum over all samples of d_i / d_j.
    /// Example: distances 10 and 30 give sums 1.333 and 4, so weights 0.5625 and 0.0625; the nearer
    /// center always gets the larger weight.
    /// </summary>
    private void ComputeFuzzyWeights(WeightedColorSample[] samples)
    {
        int index, pixel;
        double sum;
        int other;
        double distance;
        int count = GetTotalPixelCount();
        double[] distances = new double[samples.Length];
        for (pixel = 0; pixel < count; pixel++)
        {
            if (!HasPixelData(pixel))
            {
                continue;
            }
            int argb = GetPixelValue(pixel);
            for (index = 0; index < samples.Length; index++)
            {
                distances[index] = samples[index].DistanceTo(Color.FromArgb(argb));
                // Distances under 1 are raised to 0.0001, in the numerator and in the divisors
                // distances[other] alike, so no divisor is zero.
                distances[index] = distances[index] < 1 ? 0.0001 : distances[index];
            }
            for (index = 0; index < samples.Length; index++)
            {
                distance = distances[index];
                sum = 0;
                for (other = 0; other < samples.Length; other++)
                {
                    sum += distance / distances[other];
                }
                samples[index].weights[pixel] = 1 / (sum * sum);
            }
        }
    }

    /// <summary>
    /// Sums weight squared times distance squared over every pixel and sample, so pixels with high
    /// weight on a distant center raise the total most.
    /// </summary>
    private double ComputeObjective(WeightedColorSample[] samples)
    {
        int pixel, index;
        double total = 0, weight, distance;
        int count = GetTotalPixelCount();
        for (pixel = 0; pixel < count; pixel++)
        {
            if (!HasPixelData(pixel))
            {
                continue;
            }
            int argb = GetPixelValue(pixel);
            for (index = 0; index < samples.Length; index++)
            {
                weight = samples[index].weights[pixel];
                distance = samples[index].DistanceTo(Color.FromArgb(argb));
                total += weight * weight * distance * distance;
            }
        }
        return total;
    }

    private void UpdateCentroids(WeightedColorSample[] samples)
    {
        int pixel, index;
        int count = GetTotalPixelCount();
        // The center color fields double as running sums here, so the old centers are gone from
        // this point until Normalize runs.
        foreach (var sample in samples)
        {
            sample.ResetAccumulators();
        }
        for (pixel = 0; pixel < count; pixel++)
        {
            if (!HasPixelData(pixel))
                continue;
            int argb = GetPixelValue(pixel);
            for (index = 0; index < samples.Length; index++)
            {
                samples[index].Accumulate(Color.FromArgb(argb), pixel);
            }
        }
        // If no pixel gave a sample any weight, weightSum stays 0 and Normalize divides 0 by 0,
        // leaving NaN components.
        foreach (var sample in samples)
        {
            sample.Normalize();
        }
    }

    private void AssignClusters(WeightedColorSample[] samples, IList<double> maxWeights)
    {
        int pixel, index;
        bool searching;
        int count = maxWeights.Count;
        for (pixel = 0; pixel < count; pixel++)
        {
            if (!HasPixelData(pixel))
                continue;
            // The first sample whose weight is within 0.0001 of the recorded maximum wins, so ties
            // go to the lowest index; a pixel with no match is not assigned.
            double maxWeight = maxWeights[pixel];
            searching = true;
            for (index = 0; searching && (index < samples.Length); index++)
            {
                if (Math.Abs(samples[index].weights[pixel] - maxWeight) < 0.0001)
                {
                    AssignPixelToCluster(pixel, index);
                    searching = false;
                }
            }
        }
    }

    private sealed partial class WeightedColorSample : IDisposable
    {
        /// <summary>
        /// Keeps the weight list by reference, so weights written through samples[i].weights are
        /// what Accumulate later reads.
        /// </summary>
        public WeightedColorSample(Color color, IList<double> sampleWeights)
        {
            weights = sampleWeights;
            alpha = color.A;
            red = color.R;
            green = color.G;
            blue = color.B;
        }

        /// <summary>
        /// Euclidean distance over all four channels, alpha included: opaque black to opaque white
        /// is sqrt(3 * 255 * 255), about 441.7.
        /// </summary>
        public double DistanceTo(Color color)
        {
            double deltaAlpha = alpha - color.A;
            double deltaRed = red - color.R;
            double deltaGreen = green - color.G;
            double deltaBlue = blue - color.B;
            return Math.Sqrt(deltaRed * deltaRed + deltaGreen * deltaGreen + deltaBlue * deltaBlue + deltaAlpha * deltaAlpha);
        }

        public void Dispose()
        {
            ArrayCopier.DisposeIfPossible(weights);
        }

        public void ResetAccumulators()
        {
            red = 0;
            green = 0;
            blue = 0;
            alpha = 0;
            weightSum = 0;
        }

        /// <summary>
        /// Each pixel counts with its weight squared, so a pixel weighted 0.5 adds a quarter as
        /// much as one weighted 1.
        /// </summary>
        public void Accumulate(Color color, int pixel)
        {
            double weight = weights[pixel];
            double squared = weight * weight;
            weightSum += squared;
            red += squared * color.R;
            green += squared * color.G;
            blue += squared * color.B;
            alpha += squared * color.A;
        }

        public void Normalize()
        {
            red /= weightSum;
            green /= weightSum;
            blue /= weightSum;
            alpha /= weightSum;
        }
    }
}
