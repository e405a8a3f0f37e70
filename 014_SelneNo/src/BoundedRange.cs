/// <summary>
/// Holds a fixed range, given as a minimum and a length, and a movable window, given as a base and
/// an extent that start equal to them, plus a delta. IsInRange tests a value against the fixed
/// range widened by a margin from AutoMaskingDefaults. Normalize shifts a value by delta and pulls
/// it back just inside the window when it lands outside.
/// </summary>
internal sealed class BoundedRange : IRangeMapper, IRangeSet
{
    private double minimum;
    private double baseValue;
    private double extent;
    private double delta;
    private double length;

    public BoundedRange(double minimum, double length)
    {
        this.minimum = minimum;
        this.length = length;
        baseValue = minimum;
        extent = length;
    }

    public double GetMinimum()
    {
        return minimum;
    }

    public double GetLength()
    {
        return length;
    }

    public double GetBase()
    {
        return baseValue;
    }

    public void SetBase(double value)
    {
        baseValue = value;
    }

    public double GetDelta()
    {
        return delta;
    }

    public void SetDelta(double value)
    {
        delta = value;
    }

    public double GetExtent()
    {
        return extent;
    }

    public void SetExtent(double value)
    {
        extent = value;
    }

    public bool IsInRange(double value)
    {
        // The GetMaxIterations value is the margin here: with minimum 0, length 10 and margin 1,
        // values from -1 to 11 pass.
        if (value >= minimum - AutoMaskingDefaults.GetInstance().GetMaxIterations()
            && value <= minimum + length + AutoMaskingDefaults.GetInstance().GetMaxIterations())
        {
            return true;
        }

        if (value <= minimum + AutoMaskingDefaults.GetInstance().GetMaxIterations())
        {
            return value >= minimum + length - AutoMaskingDefaults.GetInstance().GetMaxIterations();
        }

        return false;
    }

    public double Normalize(double value)
    {
        double result = value + delta;
        // A positive extent runs the window upward from base and a negative one downward: base 10
        // and extent -4 keep results between 6 and 10, moved inward by the threshold when clamped.
        if (extent > 0)
        {
            if (result > baseValue + extent)
            {
                result = baseValue + extent - AutoMaskingDefaults.GetInstance().GetThreshold();
            }
            else if (result < baseValue)
            {
                result = baseValue + AutoMaskingDefaults.GetInstance().GetThreshold();
            }
        }
        else
        {
            if (result < baseValue + extent)
            {
                result = baseValue + extent + AutoMaskingDefaults.GetInstance().GetThreshold();
            }

            if (result > baseValue)
            {
                result = baseValue - AutoMaskingDefaults.GetInstance().GetThreshold();
            }
        }

        return result;
    }
}
