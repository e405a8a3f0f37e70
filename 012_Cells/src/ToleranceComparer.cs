/*
 * Treats two doubles, or one double and zero, as differing only when their absolute difference is
 * strictly greater than the fixed tolerance given at construction.
 */
using System;

internal sealed class ToleranceComparer : DoubleComparer
{
    private readonly double abs;

    public ToleranceComparer(double scale)
    {
        abs = scale;
    }

    protected override bool ExceedsTolerance(double first, double second)
    {
        // With tolerance 0.5, 2.0 and 2.5 do not exceed it, since equality is not enough.
        double difference = Math.Abs(first - second);
        bool exceeds = difference > abs;
        return exceeds;
    }

    protected override bool ExceedsToleranceFromZero(double value)
    {
        double magnitude = Math.Abs(value);
        bool exceeds = magnitude > abs;
        return exceeds;
    }
}
