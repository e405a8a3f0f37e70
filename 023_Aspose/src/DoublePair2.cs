/// <summary>
/// Holds two double values set at construction and returned by First and Second.
/// </summary>
internal sealed class DoublePair2 : BoundsBase
{
    private double first;
    private double second;

    public DoublePair2(double first, double second)
    {
        this.first = first;
        this.second = second;
    }

    public double First()
    {
        return first;
    }

    public double Second()
    {
        return second;
    }
}
