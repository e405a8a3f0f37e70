/// <summary>
/// Immutable holder of three strings fixed at construction and returned unchanged by the getters;
/// null is accepted and passed through as is.
/// </summary>
internal sealed class TripleValue
{
    private readonly string first;
    private readonly string second;
    private readonly string third;

    internal TripleValue(string firstValue, string secondValue, string thirdValue)
    {
        first = firstValue;
        second = secondValue;
        third = thirdValue;
    }

    internal string GetFirst()
    {
        return first;
    }

    internal string GetSecond()
    {
        return second;
    }

    internal string GetThird()
    {
        return third;
    }
}
