/*
 * Groups pixels into color clusters by alternating membership and center updates. Each
 * ColorCluster keeps an ARGB center and a per-pixel Memberships list. ComputeFuzzyMemberships
 * fills that list from distances, UpdateCenters moves each center to the color mean weighted by
 * squared membership, and ComputeObjective sums squared membership times squared distance.
 * NormalizeMemberships records each pixel's largest membership in maxMemberships, which
 * AssignClusters reads to pick a cluster through awwp. Every pass skips pixels for which cfmw
 * returns false and reads colors from cfmv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class ColorClusterizer : ColorClusterBase
{
    public override void Serialize(BinaryWriter writer)
    {
        throw new NotSupportedException(ResourceStrings.alzw(1652239825));
    }

    /// <summary>
    /// Rescales one pixel's memberships to 0..1 by their min and max, then divides by their sum;
    /// 0.2, 0.5 and 0.8 become 0, 0.5 and 1, then 0, 0.333 and 0.667, and 0.667 is stored as the
    /// maximum.
    /// </summary>
    private void NormalizeMemberships(ColorCluster[] clusters, IList<double> maxMemberships)
    {
        double[] values = new double[clusters.Length];
        int count = maxMemberships.Count;
        for (int pixel = 0; pixel < count; pixel++)
        {
            if (!cfmw(pixel))
            {
                continue;
            }

            double max = double.MinValue;
            double min = double.MaxValue;
            for (int i = 0; i < clusters.Length; i++)
            {
                values[i] = clusters[i].Memberships[pixel];
                if (max < values[i])
                {
                    max = values[i];
                }

                if (min > values[i])
                {
                    min = values[i];
                }
            }

            double sum = 0d;
            for (int i = 0; i < clusters.Length; i++)
            {
                // When all clusters hold the same value, max equals min and each term is 0/0,
                // which is NaN; the NaN sum fails the test below, so that pixel's memberships and
                // maximum all become 0.
                values[i] = (values[i] - min) / (max - min);
                sum += values[i];
            }

            max = 0d;
            if (sum > 0d)
            {
                for (int i = 0; i < clusters.Length; i++)
                {
                    values[i] /= sum;
                    if (max < values[i])
                    {
                        max = values[i];
                    }

                    clusters[i].Memberships[pixel] = values[i];
                }
            }
            else
            {
                for (int i = 0; i < clusters.Length; i++)
                {
                    clusters[i].Memberships[pixel] = 0d;
                }
            }

            maxMemberships[pixel] = max;
        }
    }

    /// <summary>
    /// Writes raw distances into each cluster's Memberships list, so until memberships are
    /// recomputed the list holds distances, with a zero distance stored as 0.0001.
    /// </summary>
    private void ComputeDistances(ColorCluster[] clusters)
    {
        int pixelCount = cfms();
        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            if (!cfmw(pixel))
            {
                continue;
            }

            int argb = cfmv(pixel);
            for (int i = 0; i < clusters.Length; i++)
            {
                double distance = clusters[i].DistanceTo(Color.FromArgb(argb));
                clusters[i].Memberships[pixel] = distance > 0d ? distance : 0.0001;
            }
        }
    }

    private void ComputeFuzzyMemberships(ColorCluster[] clusters)
    {
        int pixelCount = cfms();
        double[] distances = new double[clusters.Length];
        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            if (!cfmw(pixel))
            {
                continue;
            }

            int argb = cfmv(pixel);
            for (int i = 0; i < clusters.Length; i++)
            {
                distances[i] = clusters[i].DistanceTo(Color.FromArgb(argb));
                // Distances under 1 are treated as 0.0001, which drives that cluster's membership
                // toward 1. The stored distances serve as numerator and divisors alike, so no
                // divisor is zero.
                distances[i] = distances[i] < 1d ? 0.0001 : distances[i];
            }

            for (int i = 0; i < clusters.Length; i++)
            {
                double distance = distances[i];
                double sum = 0d;
                for (int j = 0; j < clusters.Length; j++)
                {
                    sum += distance / distances[j];
                }

                // Membership is one over the squared sum of distance ratios, so a nearer cluster
                // scores higher; distances 10 and 30 give 1/(1+1/3)² = 0.5625 and 1/(3+1)² =
                // 0.0625, which need not add up to 1.
                clusters[i].Memberships[pixel] = 1d / (sum * sum);
            }
        }
    }

    /// <summary>
    /// Sums squared membership times squared distance over every counted pixel and cluster.
    /// </summary>
    private double ComputeObjective(ColorCluster[] clusters)
    {
        double result = 0d;
        int pixelCount = cfms();
        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            if (!cfmw(pixel))
            {
                continue;
            }

            int argb = cfmv(pixel);
            for (int i = 0; i < clusters.Length; i++)
            {
                double membership = clusters[i].Memberships[pixel];
                double distance = clusters[i].DistanceTo(Color.FromArgb(argb));
                result += membership * membership * distance * distance;
            }
        }

        return result;
    }

    private void UpdateCenters(ColorCluster[] clusters)
    {
        int pixelCount = cfms();
        // The center fields double as running sums, so between this reset and
        // NormalizeAccumulators a center holds zeros or partial sums and DistanceTo does not
        // measure from it.
        foreach (ColorCluster cluster in clusters)
        {
            cluster.ResetAccumulators();
        }

        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            if (!cfmw(pixel))
            {
                continue;
            }

            int argb = cfmv(pixel);
            for (int i = 0; i < clusters.Length; i++)
            {
                clusters[i].AddWeightedColor(Color.FromArgb(argb), pixel);
            }
        }

        // If no counted pixel adds weight, weightSum stays 0 and every channel becomes 0/0, which
        // is NaN.
        foreach (ColorCluster cluster in clusters)
        {
            cluster.NormalizeAccumulators();
        }
    }

    private void AssignClusters(ColorCluster[] clusters, IList<double> maxMemberships)
    {
        int count = maxMemberships.Count;
        for (int pixel = 0; pixel < count; pixel++)
        {
            if (!cfmw(pixel))
            {
                continue;
            }

            double max = maxMemberships[pixel];
            bool searching = true;
            // Takes the lowest-index cluster within 0.0001 of the recorded maximum, so ties go to
            // the earlier cluster, and a pixel zeroed by NormalizeMemberships goes to cluster 0.
            for (int i = 0; searching && i < clusters.Length; i++)
            {
                if (Math.Abs(clusters[i].Memberships[pixel] - max) < 0.0001)
                {
                    awwp(pixel, i);
                    searching = false;
                }
            }
        }
    }

    /// <summary>
    /// Holds one center as double A, R, G and B values, plus a weight sum used while the center is
    /// recomputed.
    /// </summary>
    private sealed class ColorCluster : IDisposable
    {
        public readonly IList<double> Memberships;

        private double alpha;
        private double red;
        private double green;
        private double blue;
        private double weightSum;

        public ColorCluster(Color color, IList<double> memberships)
        {
            Memberships = memberships;
            alpha = color.A;
            red = color.R;
            green = color.G;
            blue = color.B;
        }

        /// <summary>
        /// This is a Euclidean distance over all four channels, alpha included; colors 3 apart in
        /// red and 4 apart in green lie 5 apart.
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
            kmc.cghs<double>(Memberships);
        }

        public void ResetAccumulators()
        {
            red = 0d;
            green = 0d;
            blue = 0d;
            alpha = 0d;
            weightSum = 0d;
        }

        public void AddWeightedColor(Color color, int pixelIndex)
        {
            double membership = Memberships[pixelIndex];
            double weight = membership * membership;
            weightSum += weight;
            red += weight * color.R;
            green += weight * color.G;
            blue += weight * color.B;
            alpha += weight * color.A;
        }

        public void NormalizeAccumulators()
        {
            red /= weightSum;
            green /= weightSum;
            blue /= weightSum;
            alpha /= weightSum;
        }
    }
}
