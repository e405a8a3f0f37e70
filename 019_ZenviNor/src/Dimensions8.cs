/*
 * Holds a width and height that the constructor requires to be positive, and derives an aspect
 * ratio and a formatted descriptor from them.
 */
using System;

internal sealed class Dimensions8 : BooleanValueBase
{
    private int width;

    private int height;

    public Dimensions8(int width, int height)
    {
        // Zero counts as invalid, along with negatives, so GetAspectRatio never divides by a zero
        // height set through this constructor.
        if (width <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923405534), ResourceStrings2.GetString(-923405513));
        if (height <= 0)
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923405537), ResourceStrings2.GetString(-923405084));

        SetWidth(width);
        SetHeight(height);
    }

    public int GetWidth()
    {
        return width;
    }

    private void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public float GetAspectRatio()
    {
        // Converting to float first makes the division fractional, so 1920 by 1080 gives about
        // 1.778 instead of integer 1.
        float widthValue = GetWidth();
        return widthValue / GetHeight();
    }

    public override string GetDescriptor()
    {
        return string.Format(ResourceStrings2.GetString(-923395684), GetWidth(), GetHeight());
    }
}
