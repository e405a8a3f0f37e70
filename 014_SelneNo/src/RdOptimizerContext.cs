/*
 * Collects per-component data into a lazily created ChannelBuffer2 and turns it into
 * OptimizedQTables. Callers first feed data through any AddComponentData overload; Optimize then,
 * for each channel index below GetSearchPasses(), builds a rate table in ComputeRateDistortion and
 * a distortion table in ComputeCostTable over the same per-bin q ranges from GetBinRanges, and
 * hands both to an RdOptimizerTrellis in FindBestQTables. Each stage rethrows any failure as
 * RdOptimizationError carrying only the inner message text, so nested failures read as chained
 * prefixes.
 */
using System;
using System.Collections.Generic;
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Jpeg.RdOptimizer;
using SelneNo.ImageOptions;

internal sealed class RdOptimizerContext
{
    /// <summary>
    /// Fixed at construction; supplies the channel count, the q bounds, the refinement steps and
    /// the trellis limits used by every later stage.
    /// </summary>
    readonly RdOptimizerSettings optimizerSettings;

    /// <summary>
    /// Stays null until the first AddComponentData call; null is how the context knows that nothing
    /// was collected.
    /// </summary>
    ChannelBuffer2 dataCollector;

    public RdOptimizerContext(RdOptimizerSettings settings)
    {
        optimizerSettings = settings;
    }

    /// <summary>
    /// Uses default optimizer settings.
    /// </summary>
    public static RdOptimizerContext Create()
    {
        return new RdOptimizerContext(new RdOptimizerSettings());
    }

    public static RdOptimizerContext Create(RdOptimizerSettings settings)
    {
        return new RdOptimizerContext(settings);
    }

    public void AddComponentData(int component, double[,] pixels)
    {
        if (dataCollector == null)
        {
            // Only the first call of any overload creates the buffer, so GetSearchPasses() is read
            // once here and later calls write into the same buffer.
            dataCollector = new ChannelBuffer2(64, optimizerSettings.GetSearchPasses());
        }

        dataCollector.WriteChannel(component, pixels);
    }

    public void AddComponentData(int component, double[] pixels)
    {
        if (dataCollector == null)
        {
            dataCollector = new ChannelBuffer2(64, optimizerSettings.GetSearchPasses());
        }

        dataCollector.WriteChannel(component, pixels);
    }

    public void AddComponentData(int component, int[] pixels)
    {
        if (dataCollector == null)
        {
            dataCollector = new ChannelBuffer2(64, optimizerSettings.GetSearchPasses());
        }

        dataCollector.WriteChannel(component, pixels);
    }

    /// <summary>
    /// Tells whether the collected data is complete.
    /// </summary>
    /// <returns>True - if image contains entire DCT. False, if only a part of dct is accumulated, (For instance, when we're using boundary detection algorithm)</returns>
    /// <exception cref="SelneNo.CoreExceptions.FrameworkException"></exception>
    public bool HasCollectedData()
    {
        if (dataCollector == null)
        {
            // Unlike both Optimize overloads, which return null in this state, this method throws.
            throw new FrameworkException("Images wasn't retrieved");
        }
        return dataCollector.IsComplete();
    }

    public OptimizedQTables Optimize(int estimatedBitsAc, int estimatedBitsDc)
    {
        if (dataCollector == null)
        {
            return null;
        }

        try
        {
            // These setters change collector state that the inner Optimize reads:
            // ComputeRateDistortion checks pixel counts against GetPosition() and ComputeCostTable
            // weights by GetOffset(). The values stay set for later calls.
            dataCollector.SetPosition(estimatedBitsAc);
            dataCollector.SetOffset(estimatedBitsDc);
            return Optimize();
        }
        catch (Exception ex)
        {
            // Errors from the inner Optimize are wrapped again, so a failed rate model reports
            // "Error optimizing Q Tables: Error optimizing Q Tables: Error constructing discrete
            // RdModel: ...".
            throw new RdOptimizationError("Error optimizing Q Tables: " + ex.Message);
        }
    }

    public OptimizedQTables Optimize()
    {
        if (dataCollector == null)
        {
            return null;
        }

        try
        {
            int compIndex;
            int[] optimalQs;

            var result = new OptimizedQTables(optimizerSettings.GetSearchPasses());

            // The loop bound is the same GetSearchPasses() count passed to the buffer constructor,
            // so each index names a channel the buffer was sized for.
            for (compIndex = 0; compIndex < optimizerSettings.GetSearchPasses(); compIndex++)
            {
                HistogramSet component = dataCollector.GetChannel(compIndex);

                Histogram discreteRdModel = ComputeRateDistortion(compIndex, dataCollector);
                CoefficientMatrix discreteEstimator = ComputeCostTable(compIndex, dataCollector);

                // The same arguments are used inside both Compute methods, so the trellis searches
                // only the q entries those tables filled.
                int[][] minMaxTable = component.GetBinRanges(optimizerSettings.MinQ, optimizerSettings.MaxQ, optimizerSettings.GetRefinementSteps());

                optimalQs = FindBestQTables(discreteRdModel, discreteEstimator, minMaxTable);

                if (optimalQs == null)
                {
                    throw new DataMissmatchError(string.Format("Unable to find optimal table for given q values: {0}", optimalQs));
                }

                // Records, per channel, its bin count, the chosen q values, and the rate and
                // distortion read back at those q values.
                result.AddEntry(component.GetBinCount(), optimalQs, discreteRdModel.Lookup(optimalQs), discreteEstimator.SelectValues(optimalQs));
            }

            return result;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error optimizing Q Tables: " + ex.Message);
        }
    }

    public Histogram ComputeRateDistortion(int component, ChannelBuffer2 collector)
    {
        int i;
        int j;

        try
        {
            var res = new Histogram(collector.GetWidth(), optimizerSettings.MaxQ, optimizerSettings.BppScale);

            HistogramSet table = collector.GetChannel(component);
            int[][] minMaxTable = table.GetBinRanges(optimizerSettings.MinQ, optimizerSettings.MaxQ, optimizerSettings.GetRefinementSteps());
            var clusters = new Dictionary<int, int>();

            for (i = 0; i < collector.GetWidth(); i++)
            {
                Histogram2 bits = table.GetBin(i);

                // Both bounds are inclusive; bounds of 2 and 4 for a bin fill three entries for
                // that bin.
                for (j = minMaxTable[0][i]; j <= minMaxTable[1][i]; j++)
                {
                    clusters.Clear();
                    bits.MergeInto(j, clusters);

                    double avgBits = 0;
                    int cnt = 0;

                    foreach (var kv in clusters)
                    {
                        var cluster_cnt = kv.Value;
                        if (cluster_cnt > 0)
                        {
                            // Only clusters with a positive count add to the rate, each costed by
                            // the cached value for its count against the collector position.
                            avgBits += res.GetCachedValue(cluster_cnt, collector.GetPosition());
                            cnt += cluster_cnt;
                        }
                    }

                    // The merged clusters must account for exactly GetPosition() samples; with a
                    // position of 1000 and clusters of 600 and 300, the sum of 900 throws.
                    if (cnt != collector.GetPosition())
                    {
                        throw new DataMissmatchError(string.Format("Data mismatch; pixel count in histogram is: {0} while expected image size is {1}", cnt, collector.GetPosition()));
                    }

                    res.SetBin(i, j, avgBits);
                }
            }

            return res;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error constructing discrete RdModel: " + ex.Message);
        }
    }


    public CoefficientMatrix ComputeCostTable(int component, ChannelBuffer2 collector)
    {
        int k;
        int qi;

        try
        {
            var res = new CoefficientMatrix(
                collector.GetWidth(),
                optimizerSettings.MaxQ);

            HistogramSet currentCollector = collector.GetChannel(component);
            int[][] minMaxTable = currentCollector.GetBinRanges(optimizerSettings.MinQ, optimizerSettings.MaxQ, optimizerSettings.GetRefinementSteps());
            for (k = 0; k < collector.GetWidth(); k++)
            {
                Histogram2 histogram = currentCollector.GetBin(k);
                // Centers and counts are paired by enumeration index in the loop below, which is
                // why their lengths must match.
                List<double> binSizes = histogram.GetBinCenters(0.25);
                if (binSizes == null || histogram == null || histogram.GetCounts() == null || binSizes.Count != histogram.GetCounts().Count)
                {
                    throw new DataMissmatchError("Histogram data is invalid");
                }

                for (qi = minMaxTable[0][k]; qi <= minMaxTable[1][k]; qi++)
                {
                    double distortion = 0;

                    int stepIdx = 0;
                    foreach (var kv in histogram.GetCounts())
                    {
                        distortion += res.ComputeDistortion(binSizes[stepIdx], kv.Key, kv.Value, qi);
                        stepIdx++;
                    }

                    // Distortion summed over every histogram entry for this q is stored with the
                    // collector offset as its weight.
                    res.AddWeighted(k, qi, distortion, collector.GetOffset());
                }
            }

            return res;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error constructing discrete distortion estimator: " + ex.Message);
        }
    }


    public int[] FindBestQTables(Histogram discreteModel, CoefficientMatrix discreteEstimator, int[][] minMaxTable)
    {
        try
        {
            // The trellis is sized by the model's level count and the DiscretizedBppMax setting;
            // Optimize yields an integer lambda, and Backtrack walks the model at that lambda to
            // recover one q value per bin.
            var opt = new RdOptimizerTrellis(discreteModel.GetLevels(), optimizerSettings.DiscretizedBppMax, optimizerSettings);
            int lambda = opt.Optimize(discreteModel, discreteEstimator, minMaxTable);
            int[] qTable = opt.Backtrack(lambda, discreteModel);
            return qTable;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError("Error optimizing quantization table: " + ex.Message);
        }
    }
}
