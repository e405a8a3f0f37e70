using ZenviNor.ImageOptions;

using System;
using System.Globalization;

internal sealed class RasterizationQuality : IndexRange2
{
    private readonly double value;

    /// <summary>
    /// Initializes a new instance of the <see cref="RasterizationQuality"/> class.
    /// </summary>
    /// <param name="value">The value.</param>
    public RasterizationQuality(double value, int preferredMinFractionDigits, int maxFractionDigits) : base(preferredMinFractionDigits, maxFractionDigits)
    {
        this.value = value;
    }

    internal static string BuildPattern(RasterizationQualityValue value)
    {
        int signsInFraction;
        switch (value)
        {
            case RasterizationQualityValue.Medium:
            {
                signsInFraction = 6;
                break;
            }

            case RasterizationQualityValue.Low:
            {
                signsInFraction = 2;
                break;
            }

            default:
            {
                signsInFraction = 16;
                break;
            }
        }

        return $"0.{new string('#', signsInFraction)}";
    }

    public override StepTokenKind CreateHandle
    {
        get { return StepTokenKind.Real; }
    }

    /// <summary>
    /// Gets the stored value.
    /// </summary>
    /// <returns>The stored value.</returns>
    public double Scale()
    {
        return this.value;
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        return this.Scale().ToString(BuildPattern(RasterizationQualityValue.High), CultureInfo.InvariantCulture);
    }
}
