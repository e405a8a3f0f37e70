/*
 * Tracks a width and height pair: Grow adds one amount to both, MaxWith keeps the larger of each
 * (so (3,5) with (4,2) becomes (4,5)), and Clone returns an independent copy.
 */
using System;

internal sealed class SizeAccumulator
{
    private double width;

    private double height;

    internal void Grow(double amount)
    {
        width += amount;
        height += amount;
    }

    internal void MaxWith(SizeAccumulator other)
    {
        width = Math.Max(width, other.GetWidth());
        height = Math.Max(height, other.GetHeight());
    }

    internal SizeAccumulator Clone()
    {
        SizeAccumulator copy = new();
        copy.SetWidth(width);
        copy.SetHeight(height);
        return copy;
    }

    internal double GetWidth()
    {
        return width;
    }

    internal void SetWidth(double value)
    {
        width = value;
    }

    internal double GetHeight()
    {
        return height;
    }

    internal void SetHeight(double value)
    {
        height = value;
    }
}
