/// <summary>
/// A TypedValue whose instances are all equal to each other and to nothing else. Equals and
/// CompareTo check only the type, and the hash code is always 0. Copy returns a new instance, and
/// the text form is "uid". CompareTo throws for any other kind, including null.
/// </summary>
internal sealed class SentinelValue : TypedValue
{
    public override bool Equals(TypedValue other)
    {
        var item = other;
        if ((object) item == null)
            return false;

        return item is SentinelValue;
    }

    public override int CompareTo(TypedValue other)
    {
        var item = other;
        if (item is SentinelValue)
            return 0;

        throw new System.Exception("Can't compare different items");
    }

    public override int GetHashCode()
    {
        return 0;
    }

    internal override TypedValue Copy()
    {
        var result = new SentinelValue();
        return result;
    }

    protected override string FormatText()
    {
        return "uid";
    }
}
