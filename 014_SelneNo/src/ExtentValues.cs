/// <summary>
/// Holds six doubles set once by the constructor and exposed through ordered getters: GetFirst
/// returns the first constructor argument, GetSecond the second, and so on to GetSixth, even though
/// the fields are declared in a different order.
/// </summary>
internal sealed class ExtentValues : PointBase
{
    private double first;

    private double third;

    private double fifth;

    private double second;

    private double fourth;

    private double sixth;

    public ExtentValues(double a, double b, double c, double g, double l, double n)
    {
        first = a;
        second = b;
        third = c;
        fourth = g;
        fifth = l;
        sixth = n;
    }

    public double GetFirst()
    {
        return first;
    }

    public double GetSecond()
    {
        return second;
    }

    public double GetThird()
    {
        return third;
    }

    public double GetFourth()
    {
        return fourth;
    }

    public double GetFifth()
    {
        return fifth;
    }

    public double GetSixth()
    {
        return sixth;
    }
}
