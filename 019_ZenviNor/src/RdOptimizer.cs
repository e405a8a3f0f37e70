/*
 * Collects per-channel sample data, then picks a quantization value for each slot of each channel
 * by rate-distortion search. Accumulate lazily creates the shared ChannelBuffer; Optimize then
 * builds a bit-cost table and a weighted error grid per channel, hands both with the per-slot q
 * ranges to RdOptimizer2, and packs the backtracked choices into an ArrayTable. TryOptimize sets
 * the buffer's cursor and frame start first, which the cost and grid builders read. Failures are
 * rethrown as RdOptimizationError with the inner message appended, so nested calls stack several
 * prefixes.
 */
using System;
using System.Collections.Generic;
using ZenviNor.CadExceptions;
using ZenviNor.ImageOptions;

internal sealed class RdOptimizer
{
    public RdOptimizer(RdOptimizerSettings settings)
    {
        this.settings = settings;
    }

    public static RdOptimizer CreateDefault()
    {
        return new RdOptimizer(new RdOptimizerSettings());
    }

    public static RdOptimizer Create(RdOptimizerSettings settings)
    {
        return new RdOptimizer(settings);
    }

    /// <summary>
    /// The first Accumulate of any overload creates the buffer with 64 and settings.MaxChannel;
    /// later calls add to that same buffer.
    /// </summary>
    public void Accumulate(int channel, double[,] values)
    {
        if (this.buffer == null)
        {
            this.buffer = new ChannelBuffer(64, this.settings.MaxChannel);
        }
        this.buffer.csgf(channel, values);
    }

    public void Accumulate(int channel, double[] values)
    {
        if (this.buffer == null)
        {
            this.buffer = new ChannelBuffer(64, this.settings.MaxChannel);
        }
        this.buffer.csgf(channel, values);
    }

    public void Accumulate(int channel, int[] values)
    {
        if (this.buffer == null)
        {
            this.buffer = new ChannelBuffer(64, this.settings.MaxChannel);
        }
        this.buffer.csgf(channel, values);
    }

    /// <summary>
    /// Unlike Optimize, this throws rather than returning null when nothing has been accumulated.
    /// </summary>
    public bool HasConverged()
    {
        if (this.buffer == null)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923674408));
        }
        return this.buffer.IsComplete();
    }

    /// <summary>
    /// Returns null if nothing was accumulated; cursor becomes the sample total that BuildBitCosts
    /// checks each slot against, and frameStart is passed to every grid entry.
    /// </summary>
    public ArrayTable TryOptimize(int cursor, int frameStart)
    {
        if (this.buffer == null)
        {
            return null;
        }
        try
        {
            this.buffer.SetCursor(cursor);
            this.buffer.SetFrameStart(frameStart);
            return this.Optimize();
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(ResourceStrings2.GetString(-923674437) + ex.Message);
        }
    }

    public ArrayTable Optimize()
    {
        if (this.buffer == null)
        {
            return null;
        }
        try
        {
            ArrayTable result = new ArrayTable(this.settings.MaxChannel);
            // One entry is added per channel, so the result's entries follow channel order from 0
            // to MaxChannel-1.
            for (int channel = 0; channel < this.settings.MaxChannel; channel++)
            {
                HistogramTable table = this.buffer.GetChannel(channel);
                Histogram2 bitCosts = this.BuildBitCosts(channel, this.buffer);
                DoubleGrid entropy = this.BuildEntropyTable(channel, this.buffer);
                // ranges[0][slot] and ranges[1][slot] are the inclusive lowest and highest q tried
                // for that slot; the builders recompute them with the same settings.
                int[][] ranges = table.GetRanges(this.settings.MinQ, this.settings.MaxQ, this.settings.DcClamp);
                int[] selection = this.SelectQuantization(bitCosts, entropy, ranges);
                if (selection == null)
                {
                    throw new DataMissmatchError(string.Format(ResourceStrings2.GetString(-923674527), selection));
                }
                // Costs and grid values are read back only at the chosen q of each slot.
                result.AddEntry(table.GetSlotCount(), selection, bitCosts.ReadValues(selection), entropy.GetValuesAt(selection));
            }
            return result;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(ResourceStrings2.GetString(-923674586) + ex.Message);
        }
    }

    /// <summary>
    /// For each slot and each q in its range, the slot histogram is rebinned at q and the cached
    /// value for every nonzero bin count is summed. Example: bins of 3 and 5 with cursor 8 give
    /// cached(3,8)+cached(5,8); if the cursor were 10, the totals would differ and the slot is
    /// rejected.
    /// </summary>
    public Histogram2 BuildBitCosts(int channel, ChannelBuffer source)
    {
        try
        {
            Histogram2 costs = new Histogram2(source.GetRowWidth(), this.settings.MaxQ, this.settings.BppScale);
            HistogramTable table = source.GetChannel(channel);
            int[][] ranges = table.GetRanges(this.settings.MinQ, this.settings.MaxQ, this.settings.DcClamp);
            for (int slot = 0; slot < source.GetRowWidth(); slot++)
            {
                Histogram histogram = table.GetSlot(slot);
                for (int q = ranges[0][slot]; q <= ranges[1][slot]; q++)
                {
                    Dictionary<int, int> bins = histogram.Rebin(q);
                    double cost = 0.0;
                    int total = 0;
                    foreach (KeyValuePair<int, int> entry in bins)
                    {
                        int count = entry.Value;
                        // Empty bins are skipped, so they add neither cost nor count.
                        if (count > 0)
                        {
                            cost += costs.GetCachedValue(count, source.GetCursor());
                            total += count;
                        }
                    }
                    if (total != source.GetCursor())
                    {
                        throw new DataMissmatchError(string.Format(ResourceStrings2.GetString(-923674614), total, source.GetCursor()));
                    }
                    costs.SetValue(slot, q, cost);
                }
            }
            return costs;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(ResourceStrings2.GetString(-923674152) + ex.Message);
        }
    }

    /// <summary>
    /// For each slot and q, sums a quadratic weight over all histogram bins, pairing each bin's
    /// count with the bin center at the same position.
    /// </summary>
    public DoubleGrid BuildEntropyTable(int channel, ChannelBuffer source)
    {
        try
        {
            DoubleGrid grid = new DoubleGrid(source.GetRowWidth(), this.settings.MaxQ);
            HistogramTable table = source.GetChannel(channel);
            int[][] ranges = table.GetRanges(this.settings.MinQ, this.settings.MaxQ, this.settings.DcClamp);
            for (int slot = 0; slot < source.GetRowWidth(); slot++)
            {
                Histogram histogram = table.GetSlot(slot);
                List<double> centers = histogram.GetBinCenters(0.25);
                // Centers and counts are matched by position, so both lists must have equal
                // length.
                if (centers == null || histogram == null || histogram.GetCounts() == null || centers.Count != histogram.GetCounts().Count)
                {
                    throw new DataMissmatchError(ResourceStrings2.GetString(-923674237));
                }
                for (int q = ranges[0][slot]; q <= ranges[1][slot]; q++)
                {
                    double weight = 0.0;
                    int index = 0;
                    foreach (KeyValuePair<int, int> entry in histogram.GetCounts())
                    {
                        weight += grid.ComputeQuadraticWeight(centers[index], entry.Key, entry.Value, q);
                        index++;
                    }
                    grid.SetValue(slot, q, weight, source.GetFrameStart());
                }
            }
            return grid;
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(ResourceStrings2.GetString(-923674301) + ex.Message);
        }
    }

    /// <summary>
    /// RdOptimizer2 is sized from the cost table's row count and the discretized bpp limit;
    /// Optimize returns the final state that Backtrack turns into one q per row.
    /// </summary>
    public int[] SelectQuantization(Histogram2 costs, DoubleGrid weights, int[][] ranges)
    {
        try
        {
            RdOptimizer2 optimizer = new RdOptimizer2(costs.RowCount, this.settings.DiscretizedBppMax, this.settings);
            int last = optimizer.Optimize(costs, weights, ranges);
            return optimizer.Backtrack(last, costs);
        }
        catch (Exception ex)
        {
            throw new RdOptimizationError(ResourceStrings2.GetString(-923674328) + ex.Message);
        }
    }

    private readonly RdOptimizerSettings settings;

    /// <summary>
    /// Stays null until the first Accumulate; Optimize and TryOptimize return null and HasConverged
    /// throws while it is null.
    /// </summary>
    private ChannelBuffer buffer;
}
