/// <summary>
/// Holds two strings fixed at construction; the setters are private and only the constructor uses
/// them, and either string may be null.
/// </summary>
[Category(CategoryKind.Data)]
internal sealed class TextPair
{
    private string first;
    private string second;

    [ConstructorMarker]
    internal TextPair(string first, string second)
    {
        First = first;
        Second = second;
    }

    [ArrayProperty]
    public string First
    {
        get
        {
            return first;
        }
        private set
        {
            first = value;
        }
    }

    [ArrayProperty]
    public string Second
    {
        get
        {
            return second;
        }
        private set
        {
            second = value;
        }
    }

    public override string ToString()
    {
        // First and Second are passed as format arguments 0 and 1 to a resource format string.
        return string.Format(ResourceStrings.GetString(-1405627900), First, Second);
    }
}
