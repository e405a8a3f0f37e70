/// <summary>
/// A record of two strings, first and second, each stored and returned exactly as given; both start
/// out null.
/// </summary>
internal sealed class NamedStringPair : RecordInfo
{
    public NamedStringPair() { }

    private string first;
    private string second;

    internal string GetFirst()
    {
        return first;
    }

    internal void SetFirst(string value)
    {
        first = value;
    }

    internal string GetSecond()
    {
        return second;
    }

    internal void SetSecond(string value)
    {
        second = value;
    }
}
