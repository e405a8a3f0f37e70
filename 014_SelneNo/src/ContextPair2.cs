/// <summary>
/// Pairs a StyleParameters with a ContextWrapper2. Both references are set once in the constructor,
/// and the setters are private, so the pairing cannot be changed afterward.
/// </summary>
[Label]
internal sealed class ContextPair2
{
    private StyleParameters first;
    private ContextWrapper2 second;

    public ContextPair2(StyleParameters first, ContextWrapper2 second)
    {
        SetFirst(first);
        SetSecond(second);
    }

    public StyleParameters GetFirst()
    {
        return first;
    }

    private void SetFirst(StyleParameters value)
    {
        first = value;
    }

    public ContextWrapper2 GetSecond()
    {
        return second;
    }

    private void SetSecond(ContextWrapper2 value)
    {
        second = value;
    }
}
