/// <summary>
/// Pair of horizontal and vertical scale values, set at construction and only read afterwards
/// through Horizontal() and Vertical().
/// </summary>
internal sealed class ScalePair : ValueBase
{
    private double _horizontal;
    private double _vertical;

    public ScalePair(double horizontal, double vertical)
    {
        _horizontal = horizontal;
        _vertical = vertical;
    }

    public double Horizontal()
    {
        return _horizontal;
    }

    public double Vertical()
    {
        return _vertical;
    }
}
