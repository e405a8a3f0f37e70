/// <summary>
/// Holds a fixed start and signed length, plus an adjustable window and offset. IsInRange tests a
/// value against the fixed span widened by the shared threshold. Clamp shifts a value by the offset
/// and keeps it strictly inside the current window by the shared epsilon. Both signs of length are
/// handled.
/// </summary>
internal sealed class ValueRange2 : IRangeCheck, IDocumentItem
{
    private double startValue;
    private double currentStart;
    private double currentEnd;
    private double offset;
    private double endValue;

    public ValueRange2(double start, double end)
    {
        startValue = start;
        endValue = end;
        currentStart = start;
        currentEnd = end;
    }

    public double GetStartValue()
    {
        return startValue;
    }

    public double GetEndValue()
    {
        return endValue;
    }

    public double GetCurrentStart()
    {
        return currentStart;
    }

    public void SetCurrentStart(double value)
    {
        currentStart = value;
    }

    public double GetOffset()
    {
        return offset;
    }

    public void SetOffset(double value)
    {
        offset = value;
    }

    public double GetCurrentEnd()
    {
        return currentEnd;
    }

    public void SetCurrentEnd(double value)
    {
        currentEnd = value;
    }

    /// <summary>
    /// Accepts values between start and start + end, whichever way end points, widened by the
    /// threshold on both sides. The current window and the offset play no part. Example: start 10,
    /// end 5 and threshold 0.1 accept 9.9 to 15.1.
    /// </summary>
    public bool IsInRange(double value)
    {
        return value >= startValue - ProcessingOptions.GetInstance().GetThreshold() && value <= startValue + endValue + ProcessingOptions.GetInstance().GetThreshold() || value <= startValue + ProcessingOptions.GetInstance().GetThreshold() && value >= startValue + endValue - ProcessingOptions.GetInstance().GetThreshold();
    }

    /// <summary>
    /// Example with start 10, end 5, offset 2 and epsilon 0.01: Clamp(14) shifts to 16, which is
    /// past 15, so 14.99 comes back. For a negative length the window runs from start + end to
    /// start. With zero length, any shifted value other than exactly start ends at start minus
    /// epsilon.
    /// </summary>
    public double Clamp(double value)
    {
        double num = value + offset;
        if (currentEnd > 0d)
        {
            if (num > currentStart + currentEnd)
            {
                num = currentStart + currentEnd - ProcessingOptions.GetInstance().GetEpsilon();
            }
            else if (num < currentStart)
            {
                num = currentStart + ProcessingOptions.GetInstance().GetEpsilon();
            }
        }
        else
        {
            if (num < currentStart + currentEnd)
            {
                num = currentStart + currentEnd + ProcessingOptions.GetInstance().GetEpsilon();
            }
            if (num > currentStart)
            {
                num = currentStart - ProcessingOptions.GetInstance().GetEpsilon();
            }
        }
        return num;
    }
}
