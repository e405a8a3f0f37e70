/*
 * Maps even-odd filling to Alternate and non-zero filling to Winding; any other mode falls back to
 * Alternate.
 */
using System.Drawing.Drawing2D;

internal static class StyleFactory
{
    internal static FillMode ToFillMode(LineBreakMode mode)
    {
        switch (mode)
        {
            case LineBreakMode.EvenOdd:
                return FillMode.Alternate;
            case LineBreakMode.NonZero:
                return FillMode.Winding;
            default:
                return FillMode.Alternate;
        }
    }
}
