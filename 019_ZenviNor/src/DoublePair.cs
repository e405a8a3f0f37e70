/// <summary>
/// Holds two doubles fixed at construction and read back only through First and Second, since
/// nothing sets them later.
/// </summary>
internal sealed class DoublePair : ObjectItem
{
    private double first;

    private double second;

    public DoublePair(double first, double second)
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
