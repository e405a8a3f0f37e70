/// <summary>
/// Holds two strings fixed at construction, returned by GetFirst and GetSecond in argument order.
/// </summary>
internal sealed class TextPair
{
    private string first;
    private string second;
    public TextPair(string a, string b) {
        first = a;
        second = b;
    }
    public string GetFirst()
    {
        return first;
    }
    public string GetSecond()
    {
        return second;
    }
}
