/*
 * Clusters pixels by luminance around a set of centers, keeping marked points fixed to their
 * objects. AssignClusters labels each pixel through axku, using either its pinned object index or
 * the center with the nearest weight, and sums every cluster's samples to move the centers.
 * HasConverged then compares the new centers with the previous ones and copies them over when
 * another round is needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;
using SelneNo.Masking.Options;
using SelneNo.Sources;

internal sealed partial class KMeansMasker : AutoMaskingFilter
{
    private readonly IComparer<int> valueComparer = Comparer<int>.Default;

    /// <summary>
    /// Maps an object point to its object index; TryGetObjectIndex reads it only while avhp is
    /// null.
    /// </summary>
    private readonly Dictionary<Point, int> objectPointIndices = new Dictionary<Point, int>();

    public KMeansMasker(RasterImage image, MaskingOptions options) : base(image, options, true)
    {
        valueComparer = Comparer<int>.Default;
        objectPointIndices = new Dictionary<Point, int>();
    }

    /// <summary>
    /// Always throws NotSupportedException.
    /// </summary>
    public override void WriteTypeName(System.IO.BinaryWriter writer)
    {
        throw new NotSupportedException(StringDecoder.DecodeString(312912075));
    }

    /// <summary>
    /// The weight is the luminance of the ARGB value that cgja gives for the pixel.
    /// </summary>
    protected override double ComputeWeight(int x, int y)
    {
        double weight = MaskingHelper2.GetLuminance(Color.FromArgb(cgja(x, y)));
        return weight;
    }

    /// <summary>
    /// Only weights are compared, because ClusterCenter.Distance ignores position; the first center
    /// that moved more than tolerance ends the check. On a true result previous is left untouched.
    /// </summary>
    private static bool HasConverged(ClusterCenter[] current, ClusterCenter[] previous, double tolerance)
    {
        bool converged = true;
        for (int index = 0; index < current.Length; index++)
        {
            if (ClusterCenter.Distance(current[index], previous[index]) > tolerance)
            {
                converged = false;
                break;
            }
        }

        if (converged)
        {
            return true;
        }

        // Otherwise previous takes current's values, so the next call measures the movement of one
        // round only.
        for (int index = 0; index < current.Length; index++)
        {
            previous[index].CopyFrom(current[index]);
        }

        return false;
    }

    /// <summary>
    /// A point listed under several objects keeps the last one, because the indexer overwrites
    /// earlier entries.
    /// </summary>
    private void RegisterObjectPoints(int objectCount, Point[][] objectPoints)
    {
        for (int objectIndex = 0; objectIndex < objectCount; objectIndex++)
        {
            Point[] points = objectPoints[objectIndex];
            for (int index = 0; index < points.Length; index++)
            {
                objectPointIndices[points[index]] = objectIndex;
            }
        }
    }

    /// <summary>
    /// With avhp set, a pixel where axwc is true is pinned to object 0, every other pixel gets -1,
    /// and the point map is ignored.
    /// </summary>
    private bool TryGetObjectIndex(int x, int y, out int objectIndex)
    {
        if (avhp != null)
        {
            objectIndex = avhp.axwc(x, y) ? 0 : -1;
            return objectIndex == 0;
        }

        Point point = new Point(x, y);
        if (!objectPointIndices.ContainsKey(point))
        {
            objectIndex = -1;
            return false;
        }

        objectIndex = objectPointIndices[point];
        return true;
    }

    private int CompareByValue(KeyValuePair<double, int> first, KeyValuePair<double, int> second)
    {
        int result = valueComparer.Compare(first.Value, second.Value);
        return result;
    }

    /// <summary>
    /// Centers move only after every pixel has been scanned, so all pixels in a round are measured
    /// against the same centers; pinned pixels also feed their cluster's accumulator.
    /// </summary>
    private void AssignClusters(ClusterCenter[] centers)
    {
        int x, y;
        double weight;
        int cluster;
        ClusterAccumulator[] accumulators = new ClusterAccumulator[centers.Length];
        int centerIndex, finalIndex, initIndex;
        for (initIndex = 0; initIndex < accumulators.Length; initIndex++)
        {
            accumulators[initIndex] = new ClusterAccumulator();
        }

        for (x = 0; x < cgiw().Width; x++)
        {
            for (y = 0; y < cgiw().Height; y++)
            {
                weight = GetWeight(x, y);
                if (!TryGetObjectIndex(x, y, out cluster))
                {
                    // Only a strictly smaller distance wins, so ties keep the lower index: centers
                    // at 0.2 and 0.6 tie for a pixel at 0.4, and center 0 wins.
                    double bestDistance = double.MaxValue;
                    for (centerIndex = 0; centerIndex < centers.Length; centerIndex++)
                    {
                        double distance = centers[centerIndex].ThirdComponentDistance(x, y, weight);
                        if (bestDistance > distance)
                        {
                            bestDistance = distance;
                            cluster = centerIndex;
                        }
                    }
                }

                // cluster also indexes accumulators, so pinned object indices have to stay below
                // centers.Length.
                axku(x, y, cluster);
                accumulators[cluster].AddSample(x, y, weight);
            }
        }

        for (finalIndex = 0; finalIndex < accumulators.Length; finalIndex++)
        {
            accumulators[finalIndex].FinalizeInto(centers[finalIndex]);
        }
    }

    private double GetWeightAt(Point point)
    {
        double weight = GetWeight(point.X, point.Y);
        return weight;
    }

    private double GetPointWeight(Point point)
    {
        double weight = GetWeight(point.X, point.Y);
        return weight;
    }

    private sealed partial class ClusterAccumulator : ClusterCenter
    {
        /// <summary>
        /// The components hold running totals rather than a center until FinalizeInto divides them;
        /// avia counts the samples.
        /// </summary>
        public void AddSample(int x, int y, double weight)
        {
            SetFirst(GetFirst() + x);
            SetSecond(GetSecond() + y);
            SetThird(GetThird() + weight);
            avia++;
        }

        /// <summary>
        /// The old center counts as one more sample, so each component becomes (old + total) /
        /// (avia + 1). Example: an old weight of 100 and two samples of 50 and 80 give (100 + 130)
        /// / 3 ≈ 76.7.
        /// </summary>
        public void FinalizeInto(ClusterCenter center)
        {
            int count = avia + 1;
            center.SetFirst((center.GetFirst() + GetFirst()) / count);
            center.SetSecond((center.GetSecond() + GetSecond()) / count);
            center.SetThird((center.GetThird() + GetThird()) / count);
        }
    }

    [Serializable]
    private sealed partial class PointArrayChecker
    {
        static PointArrayChecker()
        {
            avid = new PointArrayChecker();
        }

        internal bool HasPoints(Point[] points)
        {
            return points != null && points.Length != 0;
        }
    }

    private partial class ClusterCenter
    {
        public ClusterCenter(double first, double second, double third)
        {
            SetFirst(first);
            SetSecond(second);
            SetThird(third);
        }

        public double GetFirst()
        {
            double value = avig;
            return value;
        }

        public void SetFirst(double value)
        {
            avig = value;
        }

        public double GetSecond()
        {
            double value = avih;
            return value;
        }

        public void SetSecond(double value)
        {
            avih = value;
        }

        public double GetThird()
        {
            double value = avii;
            return value;
        }

        public void SetThird(double value)
        {
            avii = value;
        }

        public static double Distance(ClusterCenter first, ClusterCenter second)
        {
            double distance = first.ThirdComponentDistance(second.GetFirst(), second.GetSecond(), second.GetThird());
            return distance;
        }

        public void CopyFrom(ClusterCenter other)
        {
            SetFirst(other.GetFirst());
            SetSecond(other.GetSecond());
            SetThird(other.GetThird());
        }

        /// <summary>
        /// The first two arguments are ignored, so a center of weight 0.7 and a pixel of 0.4 are
        /// 0.3 apart wherever the pixel lies.
        /// </summary>
        public double ThirdComponentDistance(double first, double second, double third)
        {
            double current = GetThird();
            double distance = Math.Abs(current - third);
            return distance;
        }

        /// <summary>
        /// Shows only the weight, truncated by the int cast.
        /// </summary>
        public override string ToString()
        {
            string format = StringDecoder.DecodeString(312912161);
            string text = string.Format(format, (int)GetThird());
            return text;
        }
    }
}
