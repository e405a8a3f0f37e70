/// <summary>
/// Mutable holder for four double values, all zero after the default constructor. MatchesAll
/// compares the four pairs with ==, so a NaN in any field makes it false even against the same
/// instance, while 0.0 matches -0.0.
/// </summary>
internal sealed class DoubleQuad
{
    private double first;
    private double second;
    private double third;
    private double fourth;

    internal DoubleQuad()
    {
        first = 0d;
        second = 0d;
        third = 0d;
        fourth = 0d;
    }

    internal DoubleQuad(double firstValue, double secondValue, double thirdValue, double fourthValue)
    {
        first = firstValue;
        second = secondValue;
        third = thirdValue;
        fourth = fourthValue;
    }

    public double GetFirst()
    {
        return first;
    }

    internal void SetFirst(double value)
    {
        first = value;
    }

    public double GetSecond()
    {
        return second;
    }

    internal void SetSecond(double value)
    {
        second = value;
    }

    public double GetThird()
    {
        return third;
    }

    internal void SetThird(double value)
    {
        third = value;
    }

    public double GetFourth()
    {
        return fourth;
    }

    internal void SetFourth(double value)
    {
        fourth = value;
    }

    /// <summary>
    /// Exact comparison with no tolerance, so 0.1 + 0.2 does not match 0.3. The other instance must
    /// not be null.
    /// </summary>
    internal bool MatchesAll(DoubleQuad other)
    {
        return first == other.first && third == other.third && second == other.second && fourth == other.fourth;
    }
}
