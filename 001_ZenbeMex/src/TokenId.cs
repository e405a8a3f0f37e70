/// <summary>
/// Wraps an int with value equality: two instances are equal only when both are exactly TokenId and
/// hold the same int, and the hash code is the int itself.
/// </summary>
internal sealed class TokenId : RecordBase
{
    private readonly int value;

    internal TokenId(int value)
    {
        this.value = value;
    }

    protected bool ValueEquals(TokenId other)
    {
        return value == other.value;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        // Since obj is typed as object, this is a reference check.
        if (this == obj)
        {
            return true;
        }
        if (obj.GetType() != typeof(TokenId))
        {
            return false;
        }
        return ValueEquals((TokenId)obj);
    }

    public override int GetHashCode()
    {
        return value;
    }

    public override string ToString()
    {
        return FormatHelper.FormatIntCurrent(value);
    }

    internal int GetValue()
    {
        return value;
    }
}
