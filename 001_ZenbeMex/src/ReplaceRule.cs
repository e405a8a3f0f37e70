/// <summary>
/// Base for a keyed text substitution: subclasses supply the key and the old and new strings, and
/// ReplaceIn applies them. Position, length and limit are plain stored values that are not read
/// here.
/// </summary>
internal abstract class ReplaceRule
{
    private int position;

    private int length;

    private int limit;

    internal abstract string GetKey();

    protected abstract string GetOldValue();

    protected abstract string GetNewValue();

    protected ReplaceRule()
    {
    }

    internal string ReplaceIn(string text)
    {
        // string.Replace swaps every ordinal occurrence and throws when the old value is null or
        // empty.
        return text.Replace(GetOldValue(), GetNewValue());
    }

    internal int GetPosition()
    {
        return position;
    }

    internal void SetPosition(int value)
    {
        position = value;
    }

    internal int GetLength()
    {
        return length;
    }

    internal void SetLength(int value)
    {
        length = value;
    }

    internal int GetLimit()
    {
        return limit;
    }

    internal void SetLimit(int value)
    {
        limit = value;
    }
}
