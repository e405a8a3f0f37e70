/// <summary>
/// Supplies fixed metrics: width, height and minimum width are 1, and minimum height is 0.
/// </summary>
internal sealed class DefaultArityInfo : MetricSource
{
    internal override int GetWidth()
    {
        return 1;
    }

    internal override int GetHeight()
    {
        return 1;
    }

    protected override int GetMinWidth()
    {
        return 1;
    }

    protected override int GetMinHeight()
    {
        return 0;
    }
}
