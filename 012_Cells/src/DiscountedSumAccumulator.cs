/*
 * Sums values discounted by position: each value that counts as a period is divided by (1 +
 * distance) raised to its period number, and Result returns the running total as a number. Entries
 * that only count still advance the period, so later values are discounted further; Reset clears
 * both the period and the sum.
 */
using System;

internal sealed class DiscountedSumAccumulator : Accumulator
{
    private int periods;
    private double sum;
    private readonly double rateFactor;

    public DiscountedSumAccumulator(bool cacheInput, double distance)
        : base(cacheInput, false, false)
    {
        rateFactor = distance + 1;
    }

    public override void Reset(int startIndex, int endIndex)
    {
        periods = 0;
        sum = (double)0;
    }

    protected override bool IsLeaf()
    {
        return false;
    }

    protected override bool IsTerminal()
    {
        return false;
    }

    protected override Cell2 AddOne()
    {
        periods++;
        return null;
    }

    protected override Cell2 AddCount(int errorType)
    {
        periods += errorType;
        return null;
    }

    protected override Cell2 AddDiscounted(double value, bool isInt)
    {
        periods++;
        // A zero value only advances the period. Example with distance 0.1: 110 at period 1 adds
        // 100, then 121 at period 2 adds 100, for a total of 200.
        if (value != (double)0)
            sum += value / Math.Pow(rateFactor, periods);
        return null;
    }

    protected override Cell2 AddDiscountedRepeated(double value, int count)
    {
        if (value != (double)0)
        {
            do
            {
                periods++;
                sum += value / Math.Pow(rateFactor, periods);
                count--;
            } while (count > 0);
        }
        else
        {
            periods += count;
        }
        return null;
    }

    public override Cell2 Result()
    {
        return new NumberValue(sum);
    }
}
