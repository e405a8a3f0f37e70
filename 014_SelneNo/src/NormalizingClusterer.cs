internal sealed partial class NormalizingClusterer : MaskingOperation {
    /// <summary>
    /// Serialization is refused: this always throws NotSupportedException with a message from
    /// ResourceStrings.
    /// </summary>
    public override void WriteData(System.IO.BinaryWriter writer) {
        throw new System.NotSupportedException(ResourceStrings.GetString(37435468));
    }
    /// <summary>
    /// For each used color, rescales its memberships across clusters to 0..1 by min and max, then
    /// divides by their sum so they add to 1. The results are stored back, and the largest goes
    /// into maxima for AssignClusters. Memberships (0.2, 0.6, 1.0) become (0, 0.5, 1), with sum
    /// 1.5, then (0, 0.333, 0.667), with maximum 0.667.
    /// </summary>
    private void NormalizeMemberships(NormalizingClusterer.ClusterState[] clusters, System.Collections.Generic.IList<double> maxima) {
        int clusterIndex;
        double[] values = new double[clusters.Length];
        {
            int colorIndex;
            double max, min, sum;
            // Colors are walked up to maxima.Count, so maxima needs one entry per color index.
            int count = maxima.Count;
            colorIndex = 0;
            for (; colorIndex < count; colorIndex++) {
                if (IsColorUsed(colorIndex)) {
                    max = double.MinValue;
                    min = double.MaxValue;
                    clusterIndex = 0;
                    for (; clusterIndex < clusters.Length; clusterIndex++) {
                        values[clusterIndex] = clusters[clusterIndex].Memberships[colorIndex];
                        if (max < values[clusterIndex]) {
                            max = values[clusterIndex];
                        }
                        if (min > values[clusterIndex]) {
                            min = values[clusterIndex];
                        }
                    }
                    sum = 0d;
                    clusterIndex = 0;
                    for (; clusterIndex < clusters.Length; clusterIndex++) {
                        // If every cluster holds the same value, or there is only one cluster, max
                        // - min is zero. Each value then becomes NaN, the sum is NaN and the sum >
                        // 0 test fails.
                        values[clusterIndex] = (values[clusterIndex] - min) / (max - min);
                        sum += values[clusterIndex];
                    }
                    max = 0d;
                    if (sum > 0d) {
                        clusterIndex = 0;
                        for (; clusterIndex < clusters.Length; clusterIndex++) {
                            values[clusterIndex] /= sum;
                            if (max < values[clusterIndex]) {
                                max = values[clusterIndex];
                            }
                            clusters[clusterIndex].Memberships[colorIndex] = values[clusterIndex];
                        }
                    } else {
                        // Reached for a zero or NaN sum: all of this color's memberships become 0
                        // and its maximum stays 0, so AssignClusters later picks the first
                        // cluster.
                        clusterIndex = 0;
                        for (; clusterIndex < clusters.Length; clusterIndex++) {
                            clusters[clusterIndex].Memberships[colorIndex] = 0d;
                        }
                    }
                    maxima[colorIndex] = max;
                }
            }
        }
    }
    /// <summary>
    /// Fills each used color's membership slots with raw distances to each cluster centre, not yet
    /// memberships. A distance of zero or less becomes 0.0001.
    /// </summary>
    private void ComputeDistances(NormalizingClusterer.ClusterState[] clusters) {
        {
            int colorIndex, clusterIndex;
            double distance;
            int count = GetColorCount();
            colorIndex = 0;
            for (; colorIndex < count; colorIndex++) {
                if (IsColorUsed(colorIndex)) {
                    int argb = GetColor(colorIndex);
                    for (clusterIndex = 0; clusterIndex < clusters.Length; clusterIndex++) {
                        distance = clusters[clusterIndex].ComputeDistance(SelneNo.Color.FromArgb(argb));
                        clusters[clusterIndex].Memberships[colorIndex] = distance > 0d ? distance : 0.0001;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Membership of cluster i is 1 over the square of the sum, over clusters j, of d_i / d_j.
    /// Distances under 1 are lifted to 0.0001. With distances 2 and 4 the sums are 1.5 and 3,
    /// giving memberships 0.444 and 0.111.
    /// </summary>
    private void UpdateMemberships(NormalizingClusterer.ClusterState[] clusters) {
        int clusterIndex, colorIndex;
        double sum;
        int otherIndex;
        double[] distances;
        double distance;
        int count = GetColorCount();
        distances = new double[clusters.Length];
        for (colorIndex = 0; colorIndex < count; colorIndex++) {
            if (IsColorUsed(colorIndex)) {
                int argb = GetColor(colorIndex);
                clusterIndex = 0;
                for (; clusterIndex < clusters.Length; clusterIndex++) {
                    distances[clusterIndex] = clusters[clusterIndex].ComputeDistance(SelneNo.Color.FromArgb(argb));
                    distances[clusterIndex] = distances[clusterIndex] < 1d ? 0.0001 : distances[clusterIndex];
                }
                clusterIndex = 0;
                for (; clusterIndex < clusters.Length; clusterIndex++) {
                    distance = distances[clusterIndex];
                    sum = 0d;
                    for (otherIndex = 0; otherIndex < clusters.Length; otherIndex++) {
                        // The divisors are the floored distances, so none is zero.
                        sum += distance / distances[otherIndex];
                    }
                    clusters[clusterIndex].Memberships[colorIndex] = 1d / (sum * sum);
                }
            }
        }
    }
    /// <summary>
    /// Sums membership squared times distance squared over every used color and cluster against the
    /// current centres. A membership of 0.5 at distance 10 adds 25.
    /// </summary>
    private double ComputeError(NormalizingClusterer.ClusterState[] clusters) {
        int colorIndex, clusterIndex;
        double error = 0d;
        {
            double membership, distance;
            int count = GetColorCount();
            colorIndex = 0;
            for (; colorIndex < count; colorIndex++) {
                if (IsColorUsed(colorIndex)) {
                    int argb = GetColor(colorIndex);
                    for (clusterIndex = 0; clusterIndex < clusters.Length; clusterIndex++) {
                        membership = clusters[clusterIndex].Memberships[colorIndex];
                        distance = clusters[clusterIndex].ComputeDistance(SelneNo.Color.FromArgb(argb));
                        error += membership * membership * distance * distance;
                    }
                }
            }
        }
        return error;
    }
    /// <summary>
    /// Moves each centre to the mean of the used colors, each weighted by its membership squared.
    /// The centre fields double as accumulators, so ComputeDistance must not run between
    /// ResetAccumulators and FinalizeCentroid.
    /// </summary>
    private void UpdateCentroids(NormalizingClusterer.ClusterState[] clusters) {
        int colorIndex, clusterIndex;
        int count = GetColorCount();
        foreach (NormalizingClusterer.ClusterState cluster in clusters) {
            cluster.ResetAccumulators();
        }
        for (colorIndex = 0; colorIndex < count; colorIndex++) {
            if (IsColorUsed(colorIndex)) {
                int argb = GetColor(colorIndex);
                for (clusterIndex = 0; clusterIndex < clusters.Length; clusterIndex++) {
                    clusters[clusterIndex].Accumulate(SelneNo.Color.FromArgb(argb), colorIndex);
                }
            }
        }
        foreach (NormalizingClusterer.ClusterState cluster in clusters) {
            cluster.FinalizeCentroid();
        }
    }
    /// <summary>
    /// Assigns each used color to the first cluster whose membership is within 0.0001 of the
    /// maximum stored by NormalizeMemberships. If none matches, SetCluster is not called for that
    /// color.
    /// </summary>
    private void AssignClusters(NormalizingClusterer.ClusterState[] clusters, System.Collections.Generic.IList<double> maxima) {
        {
            int colorIndex, clusterIndex;
            bool searching;
            int count = maxima.Count;
            colorIndex = 0;
            for (; colorIndex < count; colorIndex++) {
                if (IsColorUsed(colorIndex)) {
                    double max = maxima[colorIndex];
                    searching = true;
                    for (clusterIndex = 0; searching && clusterIndex < clusters.Length; clusterIndex++) {
                        if (System.Math.Abs(clusters[clusterIndex].Memberships[colorIndex] - max) < 0.0001) {
                            SetCluster(colorIndex, clusterIndex);
                            searching = false;
                        }
                    }
                }
            }
        }
    }
    private sealed partial class ClusterState : System.IDisposable {
        /// <summary>
        /// The centre starts at the color's channels; the membership list is indexed by color
        /// index.
        /// </summary>
        public ClusterState(SelneNo.Color color, System.Collections.Generic.IList<double> memberships) {
            Memberships = memberships;
            Alpha = color.A;
            Red = color.R;
            Green = color.G;
            Blue = color.B;
        }
        /// <summary>
        /// Euclidean distance over all four channels: a centre at A 255, R 0, G 0, B 0 and a color
        /// at A 255, R 3, G 4, B 0 are 5 apart.
        /// </summary>
        public double ComputeDistance(SelneNo.Color color) {
            double alphaDelta = Alpha - color.A;
            double redDelta = Red - color.R;
            double greenDelta = Green - color.G;
            double blueDelta = Blue - color.B;
            double distance = System.Math.Sqrt(redDelta * redDelta + greenDelta * greenDelta + blueDelta * blueDelta + alphaDelta * alphaDelta);
            return distance;
        }
        public void Dispose() {
            // Hands the membership list to MaskResultWriter.ReleaseList.
            MaskResultWriter.ReleaseList<double>(Memberships);
        }
        public void ResetAccumulators() {
            Red = 0d;
            Green = 0d;
            Blue = 0d;
            Alpha = 0d;
            WeightSum = 0d;
        }
        /// <summary>
        /// Adds this color weighted by its membership squared, so membership 0.5 adds weight 0.25.
        /// </summary>
        public void Accumulate(SelneNo.Color color, int index) {
            double membership = Memberships[index];
            double weight = membership * membership;
            WeightSum += weight;
            Red += weight * color.R;
            Green += weight * color.G;
            Blue += weight * color.B;
            Alpha += weight * color.A;
        }
        /// <summary>
        /// Divides the sums by the total weight to give the weighted mean; a total of zero gives
        /// NaN channels.
        /// </summary>
        public void FinalizeCentroid() {
            Red /= WeightSum;
            Green /= WeightSum;
            Blue /= WeightSum;
            Alpha /= WeightSum;
        }
    }
}
