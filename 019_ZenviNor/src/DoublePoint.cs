/*
 * An unchangeable pair of doubles: the setters are private and only the constructors call them.
 */
using System;

internal sealed class DoublePoint
{
    private double x;

    private double y;

    internal DoublePoint(DoublePoint other)
    {
        if (other == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923451794));
        }
        SetY(other.GetY());
        SetX(other.GetX());
    }

    /// <summary>
    /// Takes Y before X, so new DoublePoint(2, 5) has X = 5 and Y = 2.
    /// </summary>
    internal DoublePoint(double yValue, double xValue)
    {
        SetY(yValue);
        SetX(xValue);
    }

    internal double GetX()
    {
        return x;
    }

    private void SetX(double value)
    {
        x = value;
    }

    internal double GetY()
    {
        return y;
    }

    private void SetY(double value)
    {
        y = value;
    }
}
