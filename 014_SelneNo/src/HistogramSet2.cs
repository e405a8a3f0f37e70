/*
 * Counts the symbols of a command stream in five tables and estimates how many bits entropy coding
 * them would take. Initialize or RecordAll fill the counts from a BlockChain, and UpdateCosts
 * turns them into per-table bit estimates, a total Cost and a Mode value. TryAddCost, GetCostDelta
 * and EvaluateMerge estimate the cost of combining two sets and stop once a limit is passed. The
 * command table holds CommandAlphabetSize(prefixBits) entries, the distance table 40, and each of
 * the three literal tables 256. Reset allocates them from the current prefixBits, so that value
 * has to be set before Reset runs.
 */
using System;

/// <summary>
/// A set of histograms used for cost estimation.
/// </summary>
internal sealed class HistogramSet2
{
    private long[] literal3Counts;
    private double cost;
    private long[] literal0Counts;
    private double literalBits;
    private long[] distanceCounts;
    private long[] commandCounts;
    private double commandBits;
    private int prefixBits;
    private long[] literal2Counts;
    private double distanceBits;
    /// <summary>
    /// Holds the packed residuals from UpdateCosts, or -1; EvaluateMerge keeps it only when both
    /// inputs agree.
    /// </summary>
    private int mode;

    public HistogramSet2(int prefixBits)
    {
        Init(prefixBits);
    }

    public long[] GetLiteral3Counts() => literal3Counts;
    private void SetLiteral3Counts(long[] value) => literal3Counts = value;
    public double GetCost() => cost;
    public void SetCost(double value) => cost = value;
    public long[] GetLiteral0Counts() => literal0Counts;
    private void SetLiteral0Counts(long[] value) => literal0Counts = value;
    public double GetLiteralBits() => literalBits;
    private void SetLiteralBits(double value) => literalBits = value;
    public long[] GetDistanceCounts() => distanceCounts;
    private void SetDistanceCounts(long[] value) => distanceCounts = value;
    public long[] GetCommandCounts() => commandCounts;
    private void SetCommandCounts(long[] value) => commandCounts = value;
    public double GetCommandBits() => commandBits;
    private void SetCommandBits(double value) => commandBits = value;
    public int GetPrefixBits() => prefixBits;
    private void SetPrefixBits(int value) => prefixBits = value;
    public long[] GetLiteral2Counts() => literal2Counts;
    private void SetLiteral2Counts(long[] value) => literal2Counts = value;
    public double GetDistanceBits() => distanceBits;
    private void SetDistanceBits(double value) => distanceBits = value;
    public int GetMode() => mode;
    private void SetMode(int value) => mode = value;

    /// <summary>
    /// Returns the size of the command alphabet for the given number of prefix bits.
    /// </summary>
    /// <param name="prefixBits">The number of prefix bits.</param>
    /// <returns></returns>
    public static int CommandAlphabetSize(int prefixBits) => 280 + (prefixBits > 0 ? (1 << prefixBits) : 0);
    /// <summary>
    /// Adds the given histogram information to this one.
    /// It is OK to pass the same histogram to both and this and the added object.
    /// </summary>
    public void AddHistograms(HistogramSet2 first, HistogramSet2 second)
    {
        // The length comes from first's prefix bits, so this, first and second all need command
        // arrays at least that long.
        int num = CommandAlphabetSize(first.GetPrefixBits());
        // When second is this, the else branch adds first into this, so x.AddHistograms(y, x) adds
        // y into x. When only first is this, the sums are still correct, because each element is
        // read before it is written.
        if (second != this)
        {
            for (int i = 0; i < num; ++i)
                GetCommandCounts()[i] = first.GetCommandCounts()[i] + second.GetCommandCounts()[i];
            for (int j = 0; j < 40; ++j)
                GetDistanceCounts()[j] = first.GetDistanceCounts()[j] + second.GetDistanceCounts()[j];
            for (int k = 0; k < 256; ++k)
            {
                GetLiteral2Counts()[k] = first.GetLiteral2Counts()[k] + second.GetLiteral2Counts()[k];
                GetLiteral0Counts()[k] = first.GetLiteral0Counts()[k] + second.GetLiteral0Counts()[k];
                GetLiteral3Counts()[k] = first.GetLiteral3Counts()[k] + second.GetLiteral3Counts()[k];
            }
        }
        else
        {
            for (int i = 0; i < num; ++i)
                GetCommandCounts()[i] += first.GetCommandCounts()[i];
            for (int j = 0; j < 40; ++j)
                GetDistanceCounts()[j] += first.GetDistanceCounts()[j];
            for (int k = 0; k < 256; ++k)
            {
                GetLiteral2Counts()[k] += first.GetLiteral2Counts()[k];
                GetLiteral0Counts()[k] += first.GetLiteral0Counts()[k];
                GetLiteral3Counts()[k] += first.GetLiteral3Counts()[k];
            }
        }
    }
    public double EvaluateMerge(HistogramSet2 first, HistogramSet2 second, double threshold)
    {
        // num2 is the cost of keeping both sets apart and num3 is the limit. For example, costs
        // 100 and 50 with threshold 10 give a limit of 160: a combined 155 merges and returns 5,
        // while a partial sum reaching 170 stops early, leaves this unchanged and returns 20.
        double num1 = 0.0;
        double num2 = first.GetCost() + second.GetCost();
        double num3 = threshold + num2;
        if (first.TryAddCost(second, num3, ref num1))
        {
            AddHistograms(first, second);
            SetCost(num1);
            SetPrefixBits(first.GetPrefixBits());
            // The mode is kept only if both sets agree; otherwise it becomes -1.
            SetMode(first.GetMode() == second.GetMode() ? first.GetMode() : -1);
        }
        return num1 - num2;
    }

    public void RecordCommand(OperandValue command)
    {
        // A kind-zero command counts four bytes: byte 1 in the first 256 command slots, and bytes
        // 3, 2 and 0 in the three literal tables.
        if (command.IsKindZero())
        {
            GetLiteral3Counts()[command.GetByteAt(3)]++;
            GetLiteral2Counts()[command.GetByteAt(2)]++;
            GetCommandCounts()[command.GetByteAt(1)]++;
            GetLiteral0Counts()[command.GetByteAt(0)]++;

            return;
        }
        else if (command.IsKindOne())
        {
            // Uses the slots from 280 on; the index stays inside the array only when the raw value
            // is below 1 << prefixBits, for example below 8 for 3 prefix bits.
            int index = 280 + command.GetRawValue();

            GetCommandCounts()[index]++;
        }
        else
        {
            IndexTables.GetIndexPair(command.GetExtraShort(), out var leftContextAC2, out var currentContextAC2);

            // Offset by 256 into the command table; EstimateTotalCost and UpdateCosts add a
            // WeightedSum over the 24 slots that start there.
            GetCommandCounts()[256 + leftContextAC2]++;

            IndexTables.GetIndexPair(command.GetStoredValue(), out var UpAc2, out var UpACLeftAC);

            // The first value of the second pair indexes the 40-entry distance table.
            GetDistanceCounts()[UpAc2]++;
        }
    }
    public void Reset()
    {
        // New arrays replace the old ones, so arrays returned earlier by the getters keep their
        // old counts.
        SetLiteral3Counts(new long[256]);
        SetLiteral0Counts(new long[256]);
        SetLiteral2Counts(new long[256]);
        SetDistanceCounts(new long[40]);
        // Sized from the current prefixBits, for example 288 entries for 3 bits.
        SetCommandCounts(new long[HistogramSet2.CommandAlphabetSize(this.GetPrefixBits())]);
        SetCost(0.0);
        SetLiteralBits(0.0);
        SetCommandBits(0.0);
        SetDistanceBits(0.0);
        SetMode(0);
    }

    public void CloneTo(ref HistogramSet2 target)
    {
        // The constructor sizes target's arrays from this instance's prefixBits, so each
        // Array.Copy copies a full table.
        target = new HistogramSet2(GetPrefixBits());
        Array.Copy(GetCommandCounts(), target.GetCommandCounts(), target.GetCommandCounts().Length);
        Array.Copy(GetLiteral3Counts(), target.GetLiteral3Counts(), target.GetLiteral3Counts().Length);

        Array.Copy(GetLiteral2Counts(), target.GetLiteral2Counts(), target.GetLiteral2Counts().Length);
        Array.Copy(GetLiteral0Counts(), target.GetLiteral0Counts(), target.GetLiteral0Counts().Length);
        Array.Copy(GetDistanceCounts(), target.GetDistanceCounts(), target.GetDistanceCounts().Length);

        target.SetCost(GetCost());
        target.SetLiteralBits(GetLiteralBits());
        target.SetCommandBits(GetCommandBits());
        target.SetDistanceBits(GetDistanceBits());
        target.SetMode(GetMode());
    }

    /// <summary>
    /// Collects data into the histogram.
    /// </summary>
    public void Initialize(BlockChain blocks, int prefixBits)
    {
        // A negative prefixBits keeps the current one.
        if (prefixBits >= 0)
        {
            SetPrefixBits(prefixBits);
        }

        Reset();
        RecordAll(blocks);
    }

    /// <summary>
    /// Returns the final cost of entropy coding of the entire stream.
    /// </summary>
    /// <returns>
    /// The cost of coding the amassed data.
    /// </returns>
    public double EstimateTotalCost()
    {
        int rmode;
        // Adds up the same terms as UpdateCosts, but stores nothing and discards the mode outputs.
        return EstimateBits(GetCommandCounts(), CommandAlphabetSize(this.GetPrefixBits()), out rmode) + EstimateBits(GetLiteral2Counts(), 256, out rmode) + EstimateBits(GetLiteral0Counts(), 256, out rmode) + EstimateBits(GetLiteral3Counts(), 256, out rmode) + EstimateBits(GetDistanceCounts(), 40, out rmode) + EntropyEstimator.WeightedSum(GetCommandCounts(), 256, 24) + EntropyEstimator.WeightedSum(GetDistanceCounts(), 0, 40);
    }
    public int EstimateCost(BoundsTracker bounds)
    {
        // Each bucket is 0 to 3 while its value lies within its bounds, so the three pack as bits
        // 0–1 for literal, 2–3 for distance and 4–5 for command. For example, buckets 1, 2 and 3
        // give 1 + 8 + 48 = 57.
        return GetBucket(bounds.GetMinZ(), bounds.GetMaxZ(), GetLiteralBits()) + (GetBucket(bounds.GetMinY(), bounds.GetMaxY(), GetDistanceBits()) << 2) + (GetBucket(bounds.GetMinX(), bounds.GetMaxX(), GetCommandBits()) << 4);
    }

    public int EstimateCommandCost(BoundsTracker bounds)
    {
        return GetBucket(bounds.GetMinX(), bounds.GetMaxX(), GetCommandBits());
    }

    public static double GetCostScale(int symbolCount, int quality)
    {
        // Starts at 0.16 and returns it unchanged for quality 90 or more. Otherwise it halves for
        // each of symbolCount above 256, 512 and 1024, and again for quality 50 or less; 600
        // symbols at quality 40 give 0.02.
        double num = 0.16;
        if (quality >= 90)
            return num;
        if (symbolCount > 256)
            num /= 2.0;
        if (symbolCount > 512)
            num /= 2.0;
        if (symbolCount > 1024)
            num /= 2.0;
        if (quality <= 50)
            num /= 2.0;
        return num;
    }

    public bool TryAddCost(HistogramSet2 other, double limit, ref double cost)
    {
        // cost is added to, so the caller's starting value counts. The checks after the command
        // table and after each literal table return false early and leave the partial sum in cost.
        cost = cost + EntropyEstimator.EstimateCombined(GetCommandCounts(), other.GetCommandCounts(), CommandAlphabetSize(this.GetPrefixBits()));
        cost = cost + EntropyEstimator.WeightedSumPair(GetCommandCounts(), 256, other.GetCommandCounts(), 256, 24);
        if (cost > limit)
            return false;
        cost = cost + EntropyEstimator.EstimateCombined(GetLiteral2Counts(), other.GetLiteral2Counts(), 256);
        if (cost > limit)
            return false;
        cost = cost + EntropyEstimator.EstimateCombined(GetLiteral0Counts(), other.GetLiteral0Counts(), 256);
        if (cost > limit)
            return false;
        cost = cost + EntropyEstimator.EstimateCombined(GetLiteral3Counts(), other.GetLiteral3Counts(), 256);
        if (cost > limit)
            return false;
        cost = cost + EntropyEstimator.EstimateCombined(GetDistanceCounts(), other.GetDistanceCounts(), 40);
        cost = cost + EntropyEstimator.WeightedSumPair(GetDistanceCounts(), 0, other.GetDistanceCounts(), 0, 40);
        return cost <= limit;
    }

    public double GetCostDelta(HistogramSet2 other, double limit)
    {
        // Starting from minus this set's cost makes the result the combined estimate minus that
        // cost. The result of TryAddCost is ignored, so once the limit is passed this is a partial
        // figure.
        double num = -this.GetCost();
        this.TryAddCost(other, limit, ref num);
        return num;
    }

    public void RecordAll(BlockChain blocks)
    {
        // Each pass calls MoveNext, reads the current command, then calls Advance.
        var enumerator = new ChainedListCursor(blocks);
        while (enumerator.MoveNext())
        {
            RecordCommand(enumerator.GetCurrent());
            enumerator.Advance();
        }
    }

    public void UpdateCosts()
    {
        int residual1;
        double val = EstimateBits(GetLiteral3Counts(), 256, out residual1);

        int residual2;
        double num1 = EstimateBits(GetDistanceCounts(), 40, out residual2) + EntropyEstimator.WeightedSum(GetDistanceCounts(), 0, 40);

        double num2;
        num2 = EstimateBits(GetCommandCounts(), HistogramSet2.CommandAlphabetSize(this.GetPrefixBits()), out residual2) + EntropyEstimator.WeightedSum(GetCommandCounts(), 256, 24);
        SetCommandBits(num2);

        double num3;
        num3 = EstimateBits(GetLiteral2Counts(), 256, out int residual3);

        // DistanceBits is filled from the Literal2 table and LiteralBits from Literal0; the
        // Literal3 bits and the distance-table bits enter only the total Cost.
        SetDistanceBits(num3);

        double num4;
        num4 = EstimateBits(GetLiteral0Counts(), 256, out int residual4);
        SetLiteralBits(num4);

        SetCost(GetCommandBits() + GetDistanceBits() + GetLiteralBits() + val + num1);

        // Any residual of -1 makes the OR -1. Otherwise the residuals are packed as residual1 <<
        // 24, residual3 << 16 and residual4, so 5, 7 and 9 give 84344841. The fields stay apart
        // only while residual3 is below 256 and residual4 is below 65536.
        if ((residual1 | residual3 | residual4) == -1)
        {
            SetMode(-1);
        }
        else
        {
            SetMode(residual1 << 24 | residual3 << 16 | residual4);
        }
    }

    private static int GetBucket(double min, double max, double value)
    {
        // The 1E-06 keeps the divisor above zero when min equals max and keeps value == max in
        // bucket 3. With min 0 and max 100, a value of 100 gives 3 and a value of 50 gives 1.
        double num1 = max - min + 1E-06;
        double num2 = value - min;
        return (int)(4.0 * num2 / num1);
    }

    private static double EstimateBits(long[] counts, int length, out int mode)
    {
        // Adds the entropy estimate and EstimateFromRun over the same span; mode comes from the
        // first call.
        return EntropyEstimator.EstimateEntropy(counts, length, out mode) + EntropyEstimator.EstimateFromRun(counts, 0, length);
    }

    private void Init(int prefixBits)
    {
        SetPrefixBits(prefixBits);
        Reset();
    }
}
