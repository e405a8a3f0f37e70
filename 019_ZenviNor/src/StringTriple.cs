/// <summary>
/// Immutable group of three strings; the second one gets a default when null.
/// </summary>
internal sealed class StringTriple
{
    private string first;
    private string second;
    private string third;

    private StringTriple(string first, string second, string third)
    {
        this.first = first;
        // Only the second string is defaulted; the first and third may stay null.
        this.second = second ?? ResourceStrings2.GetString(-923517607);
        this.third = third;
    }

    internal static StringTriple Create(string first, string second, string third)
    {
        return new StringTriple(first, second, third);
    }

    public string GetFirst()
    {
        return first;
    }

    public string GetSecond()
    {
        return second;
    }

    public string GetThird()
    {
        return third;
    }
}
