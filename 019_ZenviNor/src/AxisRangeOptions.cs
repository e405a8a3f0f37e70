/// <summary>
/// Holds immutable range settings that pick one curve from a DrawingModel2 and map inputs onto it.
/// ResolveSeries takes the curve from the model's edges, and every other method starts from it
/// before sampling with CreateSegment or EvaluateDerivative. Infinite bounds are replaced by fixed
/// finite spans before fractional sampling, and Reflected mode mirrors the sample across the range.
/// The two optional node references drive both the bounds choice in InterpolateFraction and the
/// distance test in IsNearlyCoincident.
/// </summary>
internal sealed class AxisRangeOptions
{
    private readonly int startIndex;
    private readonly int endIndex;
    private readonly double minValue;
    private readonly double maxValue;
    private readonly GroupKind2 reflectMode;
    private readonly bool? isReversed;
    private readonly int? startRef;
    private readonly int? endRef;
    private readonly double? scale;

    internal int GetStartIndex()
    {
        return this.startIndex;
    }

    internal int GetEndIndex()
    {
        return this.endIndex;
    }

    internal double GetMinValue()
    {
        return this.minValue;
    }

    internal double GetMaxValue()
    {
        return this.maxValue;
    }

    internal GroupKind2 GetReflectMode()
    {
        return this.reflectMode;
    }

    internal bool? GetIsReversed()
    {
        return this.isReversed;
    }

    internal int? GetStartRef()
    {
        return this.startRef;
    }

    internal int? GetEndRef()
    {
        return this.endRef;
    }

    internal double? GetScale()
    {
        return this.scale;
    }

    /// <summary>
    /// Parameter names do not match the fields they fill: the second index becomes the end index
    /// used by ResolveSeries, the two nullable ints become the node references, and step becomes
    /// the tolerance read by IsNearlyCoincident.
    /// </summary>
    internal AxisRangeOptions(int continuousContourIndex, int discreteContourIndex, double continuousMinimalValue, double continuousMaximalValue, GroupKind2 contourMappingMode = default(GroupKind2), System.Nullable<bool> isDiscreteContourHasOwnColor = default(System.Nullable<bool>), System.Nullable<int> redColorComponent = default(System.Nullable<int>), System.Nullable<int> greenColorComponent = default(System.Nullable<int>), System.Nullable<double> step = default(System.Nullable<double>))
    {
        this.startIndex = continuousContourIndex;
        this.endIndex = discreteContourIndex;
        this.minValue = continuousMinimalValue;
        this.maxValue = continuousMaximalValue;
        this.reflectMode = contourMappingMode;
        this.isReversed = isDiscreteContourHasOwnColor;
        this.startRef = redColorComponent;
        this.endRef = greenColorComponent;
        this.scale = step;
    }

    internal ShapeFactoryBase ResolveSeries(DrawingModel2 setting)
    {
        // The end index, not the start index, selects the curve.
        return setting.GetEdges()[this.GetEndIndex()];
    }

    internal Vector3D2 InterpolateFraction(double angle, DrawingModel2 settings)
    {
        var series = this.ResolveSeries(settings);
        double min, max;
        // With either bound infinite, the span depends on the node references: if both are set and
        // both nodes hold a non-null literal it is 0 to 1, otherwise -1000 to 1000, and any finite
        // bound is dropped.
        if (double.IsNegativeInfinity(this.GetMinValue()) || double.IsPositiveInfinity(this.GetMaxValue()))
        {
            if (this.GetStartRef().HasValue && this.GetEndRef().HasValue)
            {
                if (settings.GetNodes()[this.GetStartRef().Value].GetLiteral() != null && settings.GetNodes()[this.GetEndRef().Value].GetLiteral() != null)
                {
                    min = 0.0;
                    max = 1.0;
                }
                else
                {
                    min = -1000.0;
                    max = 1000.0;
                }
            }
            else
            {
                min = -1000.0;
                max = 1000.0;
            }
        }
        else
        {
            min = this.GetMinValue();
            max = this.GetMaxValue();
        }
        if (double.IsNegativeInfinity(min) && double.IsPositiveInfinity(max))
        {
            min = -1000.0;
            max = 1000.0;
        }
        else if (double.IsNegativeInfinity(min))
            min = max - 1000.0;
        else if (double.IsPositiveInfinity(max))
            max = min + 1000.0;
        // angle acts as a fraction of the span: min 0, max 10, angle 0.25 gives 2.5.
        var num = (min + (max - min) * angle);
        var gradientColorComponent = series.CreateSegment(num);
        // Reflected mode resamples at the mirrored fraction and replaces the first result; with
        // the numbers above it samples 7.5.
        if (this.GetReflectMode() == GroupKind2.Reflected)
        {
            var num2 = min + (max - min) * (1.0 - angle);
            gradientColorComponent = series.CreateSegment(num2);
        }
        return gradientColorComponent;
    }

    internal Vector3D2 InterpolateValue(double value, DrawingModel2 settings)
    {
        var gradientColorComponent = this.ResolveSeries(settings);
        var argb = gradientColorComponent.CreateSegment(value);
        if (this.GetReflectMode() == GroupKind2.Reflected)
        {
            // Mirrors value as min + max - value, so min 0, max 10, value 3 samples 7; the bounds
            // are used as stored, with no replacement of infinities.
            var normalisedValue = this.GetMinValue() + (this.GetMaxValue() - this.GetMinValue()) - (value - this.GetMinValue());
            argb = gradientColorComponent.CreateSegment(normalisedValue);
        }
        return argb;
    }

    internal bool IsNearlyCoincident(DrawingModel2 settings)
    {
        // Without both node references there is nothing to compare, so the result is false.
        if (!this.GetStartRef().HasValue || !this.GetEndRef().HasValue)
            return false;
        var continuousColor = settings.GetNodes()[this.GetStartRef().Value].Resolve(settings);
        var discreteColor = settings.GetNodes()[this.GetEndRef().Value].Resolve(settings);
        var distance =  System.Math.Sqrt((continuousColor - discreteColor).MagnitudeSquared());
        // A stored scale overrides the 0.000001 default; the test is strict, so a distance equal
        // to the tolerance is not coincident.
        var internalGradientTolerance = this.GetScale() ?? 0.000001;
        return distance < internalGradientTolerance;
    }

    /// <summary>
    /// Sums straight chords between step + 1 evenly spaced samples: min 0, max 10, step 2 samples
    /// 0, 5 and 10. A step of zero or less skips the loop and returns 0.
    /// </summary>
    internal double MeasureCurveLength(DrawingModel2 settings, int step)
    {
        var min = this.GetMinValue();
        var max = this.GetMaxValue();
        var gradientColorComponent = this.ResolveSeries(settings);
        // Any infinite bound replaces both bounds with -100 to 100, a different span from the
        // other methods.
        if (double.IsNegativeInfinity(min) || double.IsPositiveInfinity(max))
        {
            min = -100.0;
            max = 100.0;
        }
        var distance = 0.0;
        var discreteColor = gradientColorComponent.CreateSegment(min);
        for (var i = 1; i <= step; ++i)
        {
            var value = min + (max - min) * i / step;
            var continuousColor = gradientColorComponent.CreateSegment(value);
            distance += System.Math.Sqrt((discreteColor - continuousColor).MagnitudeSquared());
            discreteColor = continuousColor;
        }
        return distance;
    }

    internal Vector3D2 EvaluatePoint(double angle, DrawingModel2 settings)
    {
        var series = this.ResolveSeries(settings);
        double min = this.GetMinValue();
        var max = this.GetMaxValue();
        // A single infinite bound is placed 1000 from the finite one; two infinite bounds become
        // -1000 to 1000.
        if (double.IsNegativeInfinity(min) && double.IsPositiveInfinity(max))
        {
            min = -1000.0;
            max = 1000.0;
        }
        else if (double.IsNegativeInfinity(min))
            min = max - 1000.0;
        else if (double.IsPositiveInfinity(max))
            max = min + 1000.0;
        var value = min + (max - min) * angle;
        // The normalised derivative gives a direction at the sampled point, and Reflected mode
        // flips it.
        var resultColor = Vector3D2.Normalize(series.EvaluateDerivative(value));
        if (this.GetReflectMode() == GroupKind2.Reflected)
            resultColor = resultColor * -1.0;
        return resultColor;
    }
}
