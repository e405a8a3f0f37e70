/*
 * Supplies fixed metrics: width and height are 100 and minimum width is 2, and only the minimum
 * height comes from the constructor argument.
 */
using ZenviNor.Extensions;

internal sealed class FixedDimensionInfo : MetricSource
{
    private readonly int minHeight;

    internal FixedDimensionInfo(int minHeight)
    {
        this.minHeight = minHeight;
    }

    internal override int GetWidth()
    {
        return 100;
    }

    internal override int GetHeight()
    {
        return 100;
    }

    protected override int GetMinWidth()
    {
        return 2;
    }

    protected override int GetMinHeight()
    {
        return minHeight;
    }
}
