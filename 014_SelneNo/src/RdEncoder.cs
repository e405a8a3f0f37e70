/*
 * Picks a quality level for each histogram bucket of every channel from the data added through
 * AddSamples. For each channel index up to the settings' iteration limit, Optimize builds a
 * CellTable with BuildCostMatrix and a WeightMatrix with BuildErrorMatrix. Both are indexed by
 * bucket and by quality within the allowed ranges, and SelectBits passes them to a
 * TrellisQuantizer. The per-channel results are collected into one ChannelData. Any failure is
 * rethrown as an RdOptimizationError whose message is a fixed prefix followed directly by the
 * inner message.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions;
using SelneNo.ImageOptions;

internal sealed class RdEncoder
{
    /// <summary>
    /// Supplies the iteration limit, MinQ, MaxQ, tile size, BppScale and DiscretizedBppMax used by
    /// every step.
    /// </summary>
    private readonly RdOptimizerSettings settings;
    /// <summary>
    /// Stays null until the first AddSamples call. Before that, Optimize returns null and
    /// IsSampleReady throws.
    /// </summary>
    private ChannelBuffer buffer;

    public RdEncoder(RdOptimizerSettings settings) => this.settings = settings;

    /// <summary>
    /// Uses a RdOptimizerSettings built with its parameterless constructor.
    /// </summary>
    public static RdEncoder Create() => new RdEncoder(new RdOptimizerSettings());

    public static RdEncoder Create(RdOptimizerSettings settings) => new RdEncoder(settings);

    /// <summary>
    /// Whichever overload runs first creates the buffer with 64 and the iteration limit, and later
    /// calls reuse it. Each call stores its data under the given channel id.
    /// </summary>
    public void AddSamples(int id, double[,] data)
    {
        if (this.buffer == null)
            this.buffer = new ChannelBuffer(64, this.settings.GetIterationLimit());
        this.buffer.SetChannelFromMatrix(id, data);
    }

    public void AddSamples(int id, double[] data)
    {
        if (this.buffer == null)
            this.buffer = new ChannelBuffer(64, this.settings.GetIterationLimit());
        this.buffer.SetChannelFromDoubles(id, data);
    }

    public void AddSamples(int id, int[] data)
    {
        if (this.buffer == null)
            this.buffer = new ChannelBuffer(64, this.settings.GetIterationLimit());
        this.buffer.SetChannelFromInts(id, data);
    }

    public bool IsSampleReady()
    {
        if (this.buffer == null)
            throw new FrameworkException("Initialize buffer first.");
        return this.buffer.IsComplete();
    }

    /// <summary>
    /// Sets the row and column values on the buffer before running. BuildCostMatrix checks bucket
    /// totals against the row value, and BuildErrorMatrix passes the column value to Accumulate.
    /// The inner Optimize already wraps its failures, so a failure there gains this prefix a second
    /// time.
    /// </summary>
    public ChannelData Optimize(int rows, int cols)
    {
        if (this.buffer == null)
            return null;
        try
        {
            this.buffer.SetRow(rows);
            this.buffer.SetColumn(cols);
            return this.Optimize();
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error processing image." + ex.Message);
        }
    }

    /// <summary>
    /// Visits channel indices 0 through GetIterationLimit() - 1, so the buffer must hold a channel
    /// for each of them. ComputeRanges runs here and again inside both builders with the same
    /// arguments.
    /// </summary>
    public ChannelData Optimize()
    {
        if (this.buffer == null)
            return null;
        try
        {
            ChannelData dataholder = new ChannelData(this.settings.GetIterationLimit());
            for (int index = 0; index < this.settings.GetIterationLimit(); ++index)
            {
                HistogramBuckets divida = this.buffer.GetChannel(index);
                CellTable costTable = this.BuildCostMatrix(index, this.buffer);
                WeightMatrix errorTable = this.BuildErrorMatrix(index, this.buffer);
                int[][] fans = divida.ComputeRanges(this.settings.MinQ, this.settings.MaxQ, this.settings.GetTileSize());
                int[] numArray = this.SelectBits(costTable, errorTable, fans);
                if (numArray == null)
                    throw new DataMissmatchError(string.Format("Allocation of rd table was not possible! approx: {0}.", (object)numArray));
                // Records the bucket count, the chosen levels, and the cost and error values
                // looked up at those levels.
                dataholder.AddChannel(divida.GetBucketCount(), numArray, costTable.MapValues(numArray), errorTable.GetValues(numArray));
            }
            return dataholder;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error processing image." + ex.Message);
        }
    }

    /// <summary>
    /// For each bucket i and each quality q in its allowed range, merges the bucket's histogram at
    /// q. It then sums CellTable.GetCachedValue over the counts of the non-empty merged bins and
    /// stores the sum at (i, q).
    /// </summary>
    public CellTable BuildCostMatrix(int cid, ChannelBuffer container)
    {
        try
        {
            CellTable costTable = new CellTable(container.GetWidth(), this.settings.MaxQ, this.settings.BppScale);
            HistogramBuckets divida = container.GetChannel(cid);
            int[][] fans = divida.ComputeRanges(this.settings.MinQ, this.settings.MaxQ, this.settings.GetTileSize());
            // One dictionary is reused for every quality and cleared before each merge, so counts
            // never carry over.
            Dictionary<int, int> bins = new Dictionary<int, int>();
            int index1 = 0;
            while (index1 < container.GetWidth())
            {
                Histogram histogram = divida.GetBucket(index1);
                // Both bounds are inclusive. For example, fans[0][i] = 2 and fans[1][i] = 4
                // evaluate qualities 2, 3 and 4.
                for (int quality = fans[0][index1]; quality <= fans[1][index1]; ++quality)
                {
                    bins.Clear();
                    histogram.MergeBins(quality, bins);
                    double cost = 0.0;
                    int num1 = 0;
                    foreach (KeyValuePair<int, int> bin in bins)
                    {
                        int num2 = bin.Value;
                        if (num2 > 0)
                        {
                            cost += costTable.GetCachedValue(num2, container.GetRow());
                            num1 += num2;
                        }
                    }
                    // The merged counts must add up to the buffer's row value. For example, a row
                    // value of 64 with merged counts totalling 60 throws DataMissmatchError.
                    if (num1 != container.GetRow())
                        throw new DataMissmatchError(string.Format("Distribution not fitting! not fitting cqyall:{0} {1}.", (object)num1, (object)container.GetRow()));
                    costTable.SetCell(index1, quality, cost);
                }
                ++index1;
            }
            return costTable;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error while preparing scenario distortion." + ex.Message);
        }
    }

    /// <summary>
    /// For each bucket i and each quality q in its range, sums ComputeSquaredError over the
    /// bucket's histogram entries. It then passes the total to Accumulate together with the
    /// buffer's column value.
    /// </summary>
    public WeightMatrix BuildErrorMatrix(int cid, ChannelBuffer container)
    {
        try
        {
            WeightMatrix errorTable = new WeightMatrix(container.GetWidth(), this.settings.MaxQ);
            HistogramBuckets divida = container.GetChannel(cid);
            int[][] fans = divida.ComputeRanges(this.settings.MinQ, this.settings.MaxQ, this.settings.GetTileSize());
            for (int index = 0; index < container.GetWidth(); ++index)
            {
                Histogram histogram = divida.GetBucket(index);
                List<double> quantumDistribution = histogram.GetBinCenters(0.25);
                // The centers list and the bucket entries are walked together by position, so
                // their counts must match.
                if (quantumDistribution == null || histogram == null || histogram.GetBuckets() == null || quantumDistribution.Count != histogram.GetBuckets().Count)
                    throw new DataMissmatchError("Wavelet histogram generation errors occured.");
                for (int quality = fans[0][index]; quality <= fans[1][index]; ++quality)
                {
                    double error = 0.0;
                    int num = 0;
                    foreach (KeyValuePair<int, int> keyValuePair in histogram.GetBuckets())
                    {
                        error += errorTable.ComputeSquaredError(quantumDistribution[num], keyValuePair.Key, keyValuePair.Value, quality);
                        ++num;
                    }
                    errorTable.Accumulate(index, quality, error, container.GetColumn());
                }
            }
            return errorTable;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error while preparing scenario estimations." + ex.Message);
        }
    }

    /// <summary>
    /// ComputeCost must run before Backtrack. It returns the index from which Backtrack traces the
    /// per-bucket selection over the quality table.
    /// </summary>
    public int[] SelectBits(CellTable qualitytable, WeightMatrix ratetable, int[][] fans)
    {
        try
        {
            TrellisQuantizer quantizer = new TrellisQuantizer(qualitytable.GetRowCount(), this.settings.DiscretizedBppMax, this.settings);
            int disIndex = quantizer.ComputeCost(qualitytable, ratetable, fans);

            return quantizer.Backtrack(disIndex, qualitytable);
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error while building image box selector." + ex.Message);
        }
    }
}
