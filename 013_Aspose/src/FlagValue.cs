/// <summary>
/// Wraps one bool with value equality: two instances are equal when their flags match. Clone
/// returns a new instance with the same flag.
/// </summary>
internal sealed class FlagValue : INameProvider, System.IEquatable<FlagValue>
{
    private bool flag;

    public FlagValue(bool value)
    {
        SetFlag(value);
    }

    public FlagValue() : this(false)
    {
    }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool value)
    {
        flag = value;
    }

    public string GetName()
    {
        // Chooses one of two table strings by the flag and formats it with a fixed label.
        return string.Format(StringTable.d(2013520052), StringTable.d(2013399800), GetFlag() ? StringTable.d(2013327981) : StringTable.d(2013328261));
    }

    public bool Equals(FlagValue other)
    {
        if (other == null)
        {
            return false;
        }
        if (!object.ReferenceEquals(this, other))
        {
            return GetFlag().Equals(other.GetFlag());
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        // A null or a non-FlagValue argument becomes null through as, which makes the typed Equals
        // return false.
        return Equals(obj as FlagValue);
    }

    public override int GetHashCode()
    {
        // The hash depends only on the flag, so equal instances hash alike.
        return (StringTable.d(2013520044) + GetFlag().ToString()).GetHashCode();
    }

    internal FlagValue Clone()
    {
        return new FlagValue(GetFlag());
    }
}
