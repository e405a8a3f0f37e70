/*
 * Represents a closed numeric interval that can test membership, clamp values into itself, and map
 * a value linearly onto another range.
 */
using System;
internal sealed class Range {
    public readonly double Maximum;
    public readonly double Minimum;
    public Range(double minimum, double maximum) {
        // Rejecting minimum >= maximum keeps Length positive, so MapValue never divides by zero.
        if (minimum >= maximum) {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405623602), ResourceStrings.GetString(-1405623595));
        }
        Minimum = minimum;
        Maximum = maximum;
    }
    public double Length() {
        return Maximum - Minimum;
    }
    public static Range ByteRange() {
        return new Range(0.0, 255.0);
    }
    public static Range UnitRange() {
        return new Range(
            0.0,
            1.0
        );
    }
    public static double MapValue(double value, Range source, Range target) {
        if (source == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405623555));
        }
        if (target == null) {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405623808));
        }
        if (!source.Contains(value)) {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405623785));
        }
        // For example, 127.5 mapped from ByteRange to UnitRange gives a ratio of 0.5 and returns
        // 0.5.
        double ratio = (value - source.Minimum) / source.Length();
        return target.Minimum + target.Length() * ratio;
    }
    public bool Contains(double value) {
        return value >= Minimum && value <= Maximum;
    }
    /// <summary>
    /// Values outside the range go to the nearest bound, so 300 clamped to ByteRange gives 255.
    /// </summary>
    public double Clamp(double value) {
        if (this.Contains(value)) {
            return value;
        }
        if (value < Minimum) {
            return Minimum;
        }
        return Maximum;
    }
}
