/// <summary>
/// Holds four LineStyleBase values, built only through Create, which passes them in order to the
/// private constructor. Each getter returns the stored reference exactly as given, nulls included.
/// No member changes the four values after construction.
/// </summary>
internal sealed class QuadBundle
{
    private LineStyleBase first;
    private LineStyleBase second;
    private LineStyleBase third;
    private LineStyleBase fourth;

    private QuadBundle(LineStyleBase first, LineStyleBase second, LineStyleBase third, LineStyleBase fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    internal static QuadBundle Create(LineStyleBase first, LineStyleBase second, LineStyleBase third, LineStyleBase fourth)
    {
        var result = new QuadBundle(first, second, third, fourth);
        return result;
    }

    public LineStyleBase GetFirst()
    {
        return this.first;
    }

    public LineStyleBase GetSecond()
    {
        return this.second;
    }

    public LineStyleBase GetThird()
    {
        return this.third;
    }

    public LineStyleBase GetFourth()
    {
        return this.fourth;
    }
}
