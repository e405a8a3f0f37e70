/*
 * Holds a closed interval [Minimum, Maximum] with Minimum strictly below Maximum, which keeps Span
 * positive so Remap never divides by zero. Remap maps a value linearly from one range to another:
 * 127.5 from ByteRange to UnitRange gives 0.5.
 */
using System;

internal sealed class ValueRange
{
    #region Fields
    public readonly double Maximum;
    public readonly double Minimum;
    #endregion

    #region Constructors
    public ValueRange(double minValue, double maxValue)
    {
        // Equal bounds are rejected too, since Span would then be zero.
        if (minValue >= maxValue)
            throw new ArgumentOutOfRangeException(nameof(minValue), StringTable.DecodeString(2109587205));

        this.Minimum = minValue;
        this.Maximum = maxValue;
    }
    #endregion Constructors

    #region Methods
    #region Public Functions

    public double Span()
    {
        return Maximum - Minimum;
    }

    /// <summary>
    /// 8-bit (0 to 255)
    /// </summary>
    public static ValueRange ByteRange()
    {
        return new ValueRange(0d, 255d);
    }

    /// <summary>
    /// 16-bit (0 to 1)
    /// </summary>
    public static ValueRange UnitRange()
    {
        return new ValueRange(0d, 1d);
    }

    #endregion
    #region Public Static Functions

    public static double Remap(double value, ValueRange from, ValueRange to)
    {
        if (from == null) 
            throw new ArgumentNullException(nameof(from));
        if (to == null)
            throw new ArgumentNullException(nameof(to));
        // Values outside from throw rather than extrapolate; NaN also throws, since Contains fails
        // for it.
        if (!@from.Contains(value))
            throw new ArgumentOutOfRangeException(nameof(value));

        var valueToReturn = ((value - @from.Minimum) / @from.Span());
        return to.Minimum + (to.Span() * valueToReturn);
    }

    public bool Contains(double value)
    {
        return value >= this.Minimum && value <= this.Maximum;
    }

    public double Clamp(double value)
    {
        // NaN fails Contains and is not below Minimum, so it clamps to Maximum.
        if (this.Contains(value))
            return value;
        else if (value < this.Minimum)
            return Minimum;
        else
            return Maximum;
    }
    #endregion
    #endregion
}
