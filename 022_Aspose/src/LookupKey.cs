/// <summary>
/// Small struct pairing an int value with a byte kind that is fixed at construction. Equals, ==, !=
/// and GetHashCode look only at the value, so keys that differ only in kind are equal and hash
/// alike. ToString prints the value alone, and SetValue changes the value in place.
/// </summary>
internal struct LookupKey
{
    private int m_value;
    private readonly byte m_kind;

    public LookupKey(int color, byte alpha) : this()
    {
        SetValue(color);
        m_kind = alpha;
    }

    [Flag]
    public int GetValue()
    {
        return m_value;
    }

    public void SetValue(int value)
    {
        m_value = value;
    }

    [Flag]
    public byte GetKind()
    {
        return m_kind;
    }

    public override bool Equals(object obj)
    {
        if (obj is LookupKey)
        {
            var color = (LookupKey)obj;
            return IsSameValue(color);
        }
        return false;
    }

    public bool IsSameValue(LookupKey color)
    {
        return color.GetValue() == GetValue();
    }

    public static bool operator == (LookupKey a, LookupKey b)
    {
        return a.IsSameValue(b);
    }
    public static bool operator !=(LookupKey a, LookupKey b)
    {
        return !(a == b);
    }

    public override int GetHashCode()
    {
        return GetValue().GetHashCode();
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }
}
