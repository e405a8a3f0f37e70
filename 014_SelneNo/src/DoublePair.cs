/// <summary>
/// Stores two doubles fixed at construction and returns them through two getters.
/// </summary>
internal sealed class DoublePair : PointBase
{
    private double first;

    private double second;

    public DoublePair(double a, double b)
    {
        first = a;
        second = b;
    }

    public double GetFirst()
    {
        return first;
    }
    
    public double GetSecond()
    {
        return second;
    }
}
