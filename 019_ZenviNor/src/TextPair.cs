/// <summary>
/// Holds a pair of text values.
/// </summary>
internal sealed class TextPair
{
    private string? first;
    private string? second;

    /// <summary>
    /// Stores both values as given; either may be null and neither is checked.
    /// </summary>
    public TextPair(string? name, string? val)
    {
        first = name;
        second = val;
    }

    public string? GetFirst()
    {
        return first;
    }

    public string? GetSecond()
    {
        return second;
    }
}
