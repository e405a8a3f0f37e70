/*
 * Collects per-table sample data and turns it into optimized quantization tables. The first
 * AddSamples call creates the sample set with 64-entry vectors and the table count from the
 * settings; until then OptimizeTables and BuildTables return null. For each table, BuildTables
 * computes a rate table and a weighted error matrix over every channel's allowed q range, and a
 * trellis quantizer chooses thresholds from them. Each stage rethrows any exception as
 * RdOptimizationError carrying only the prefixed message, so a failure in BuildRateTable reaches
 * an OptimizeTables caller with three stacked prefixes.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.FileFormats.Jpeg.RdOptimizer;
using Aspose.PSD.ImageOptions;

/// <summary>
/// Builds optimized quantization tables from collected samples.
/// </summary>
internal sealed class RdOptimizer2
{
    private readonly RdOptimizerSettings _optimizerSettings;
    private VectorSet _samples;

    public RdOptimizer2(RdOptimizerSettings optimizerSettings)
    {
        _optimizerSettings = optimizerSettings;
    }

    public static RdOptimizer2 Create()
    {
        return new RdOptimizer2(new RdOptimizerSettings());
    }

    public static RdOptimizer2 Create(RdOptimizerSettings optimizerSettings)
    {
        return new RdOptimizer2(optimizerSettings);
    }

    /// <summary>
    /// The three overloads differ only in the shape of the data stored at the given index; the
    /// table count is fixed when the first call creates the set.
    /// </summary>
    public void AddSamples(int index, double[,] samples)
    {
        if (_samples == null)
        {
            _samples = new VectorSet(64, _optimizerSettings.GetTableCount());
        }
        _samples.SetMatrix(index, samples);
    }

    public void AddSamples(int index, double[] samples)
    {
        if (_samples == null)
        {
            _samples = new VectorSet(64, _optimizerSettings.GetTableCount());
        }
        _samples.SetDoubleVector(index, samples);
    }

    public void AddSamples(int index, int[] samples)
    {
        if (_samples == null)
        {
            _samples = new VectorSet(64, _optimizerSettings.GetTableCount());
        }
        _samples.SetIntVector(index, samples);
    }

    /// <summary>
    /// Throws instead of returning false when no samples were ever added; otherwise reports whether
    /// the set is complete.
    /// </summary>
    public bool HasData()
    {
        if (_samples == null)
        {
            throw new FrameworkException(StringTable.DecodeString(2109612856));
        }
        return _samples.IsComplete();
    }

    public OptimizedQTables OptimizeTables(int position, int stride)
    {
        if (_samples == null)
        {
            return null;
        }
        try
        {
            // Position and stride are stored on the shared sample set before building: the rate
            // table checks bin totals against the position, and the weights use the stride.
            _samples.SetPosition(position);
            _samples.SetStride(stride);
            return BuildTables();
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(StringTable.DecodeString(2109612885) + ex.Message);
        }
    }

    public OptimizedQTables BuildTables()
    {
        if (_samples == null)
        {
            return null;
        }
        try
        {
            OptimizedQTables tables = new OptimizedQTables(_optimizerSettings.GetTableCount());
            for (int i = 0; i < _optimizerSettings.GetTableCount(); i++)
            {
                HistogramCollection histograms = _samples.GetVector(i);
                HistogramTable rates = BuildRateTable(i, _samples);
                DoubleMatrix weights = BuildWeights(i, _samples);
                // The helpers recompute rates and weights from the same set, and each derives the
                // same bounds again from the settings' MinQ, MaxQ and precision.
                int[][] bounds = histograms.GetBounds(_optimizerSettings.MinQ, _optimizerSettings.MaxQ, _optimizerSettings.GetPrecision());
                int[] thresholds = SelectThresholds(rates, weights, bounds);
                if (thresholds == null)
                {
                    throw new DataMissmatchError(string.Format(StringTable.DecodeString(2109612899), thresholds));
                }
                tables.AddTable(histograms.GetChannelCount(), thresholds, rates.GetValues(thresholds), weights.SelectColumns(thresholds));
            }
            return tables;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(StringTable.DecodeString(2109612734) + ex.Message);
        }
    }

    public HistogramTable BuildRateTable(int index, VectorSet samples)
    {
        try
        {
            // The table is sized by vector length and MaxQ and uses the settings' BppScale for its
            // cached values.
            HistogramTable table = new HistogramTable(samples.GetVectorLength(), _optimizerSettings.MaxQ, _optimizerSettings.BppScale);
            HistogramCollection histograms = samples.GetVector(index);
            int[][] bounds = histograms.GetBounds(_optimizerSettings.MinQ, _optimizerSettings.MaxQ, _optimizerSettings.GetPrecision());
            for (int channel = 0; channel < samples.GetVectorLength(); channel++)
            {
                SampleHistogram histogram = histograms.GetHistogram(channel);
                // Both bounds are inclusive, so a channel with bounds 2 and 5 gets rates for q =
                // 2, 3, 4 and 5.
                for (int q = bounds[0][channel]; q <= bounds[1][channel]; q++)
                {
                    Dictionary<int, int> bins = histogram.Rebin(q);
                    double rate = 0d;
                    int total = 0;
                    foreach (KeyValuePair<int, int> pair in bins)
                    {
                        int count = pair.Value;
                        // Empty bins add nothing to the rate or the total.
                        if (count > 0)
                        {
                            rate += table.GetCachedValue(count, samples.GetPosition());
                            total += count;
                        }
                    }
                    // Every rebinning must still account for all samples; with position 100, bins
                    // summing to 98 throw DataMissmatchError.
                    if (total != samples.GetPosition())
                    {
                        throw new DataMissmatchError(string.Format(StringTable.DecodeString(2109612746), total, samples.GetPosition()));
                    }
                    table.SetValue(channel, q, rate);
                }
            }
            return table;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(StringTable.DecodeString(2109612600) + ex.Message);
        }
    }

    public DoubleMatrix BuildWeights(int index, VectorSet samples)
    {
        try
        {
            DoubleMatrix matrix = new DoubleMatrix(samples.GetVectorLength(), _optimizerSettings.MaxQ);
            HistogramCollection histograms = samples.GetVector(index);
            int[][] bounds = histograms.GetBounds(_optimizerSettings.MinQ, _optimizerSettings.MaxQ, _optimizerSettings.GetPrecision());
            for (int channel = 0; channel < samples.GetVectorLength(); channel++)
            {
                SampleHistogram histogram = histograms.GetHistogram(channel);
                // Each histogram entry needs exactly one sample point, since the loop below pairs
                // them by position.
                List<double> points = histogram.ToSamplePoints(0.25);
                if (points == null || histogram == null || histogram.GetHistogram() == null || points.Count != histogram.GetHistogram().Count)
                {
                    throw new DataMissmatchError(StringTable.DecodeString(2109612637));
                }
                for (int q = bounds[0][channel]; q <= bounds[1][channel]; q++)
                {
                    double error = 0d;
                    int pointIndex = 0;
                    foreach (KeyValuePair<int, int> pair in histogram.GetHistogram())
                    {
                        // Pairs the i-th sample point with the i-th histogram entry in enumeration
                        // order, summing weighted squared errors for this q.
                        error += matrix.WeightedSquaredError(points[pointIndex], pair.Key, pair.Value, q);
                        pointIndex++;
                    }
                    matrix.SetValue(channel, q, error, samples.GetStride());
                }
            }
            return matrix;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(StringTable.DecodeString(2109612445) + ex.Message);
        }
    }

    public int[] SelectThresholds(HistogramTable rates, DoubleMatrix weights, int[][] bounds)
    {
        try
        {
            TrellisQuantizer quantizer = new TrellisQuantizer(rates.GetRowLimit(), _optimizerSettings.DiscretizedBppMax, _optimizerSettings);
            // Optimize returns the final state, and Backtrack walks from it through the rate table
            // to recover the thresholds.
            int state = quantizer.Optimize(rates, weights, bounds);
            return quantizer.Backtrack(state, rates);
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(StringTable.DecodeString(2109612456) + ex.Message);
        }
    }
}
