using System;

/// <summary>
/// Represents a range between two values.
/// </summary>
sealed class ValueRange
{
  /// <summary>
  /// Max value.
  /// </summary>
  public readonly double Maximum;
  /// <summary>
  /// Min value.
  /// </summary>
  public readonly double Minimum;

  /// <summary>
  /// Initializes a new instance of <see cref="ValueRange"/>.
  /// </summary>
  /// <param name="min">Min value.</param>
  /// <param name="max">Max value.</param>
  public ValueRange(double min, double max)
  {
    // A strictly smaller minimum keeps Length positive, so Remap never divides by zero.
    if (min >= max)
    {
      throw new ArgumentOutOfRangeException("tmp", "Max must be greater then min.");
    }

    this.Minimum = min;
    this.Maximum = max;
  }

  /// <summary>
  /// Gets interval length.
  /// </summary>
  public double Length()
  {
    return Maximum - Minimum;
  }

  /// <summary>
  /// Creates the range [0, 255].
  /// </summary>
  public static ValueRange CreateByteRange()
  {
    return new ValueRange(0, 255);
  }

  /// <summary>
  /// Creates the range [0, 1].
  /// </summary>
  public static ValueRange CreateUnitRange()
  {
    return new ValueRange(0, 1);
  }

  /// <summary>
  /// Maps value from one range to another.
  /// </summary>
  /// <param name="value">Value to convert.</param>
  /// <param name="src">Range where value belongs to.</param>
  /// <param name="dest">Range to convert value.</param>
  public static double Remap(double value, ValueRange src, ValueRange dest)
  {
    if (src == null)
      throw new ArgumentNullException("src");

    if (dest == null)
      throw new ArgumentNullException("dest");

    if (!src.Contains(value))
      throw new ArgumentOutOfRangeException("value");

    // 128 from [0, 255] maps to 128/255 ≈ 0.502 in [0, 1]. Values outside src throw instead of
    // extrapolating.
    double tmp = (value - src.Minimum)/src.Length();
    double result = dest.Minimum + dest.Length()*tmp;

    return result;
  }

  /// <summary>
  /// Checks whether the value lies within the range.
  /// </summary>
  public bool Contains(double value)
  {
    // Both ends are inclusive.
    return value >= Minimum && value <= Maximum;
  }

  /// <summary>
  /// Limits the value to the range.
  /// </summary>
  public double Clamp(double value)
  {
    if (Contains(value))
      return value;

    // A NaN value fails both comparisons and comes back as Maximum.
    if (value < Minimum)
      return Minimum;

    return Maximum;
  }
}
