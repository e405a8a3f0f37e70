/*
 * Small mutable key of an int value and a byte kind whose equality, hash code and text come from
 * the value alone, so keys differing only in kind compare equal.
 */
using System.Diagnostics;

struct TokenKey
{
    /// <summary>
    /// Both fields are hidden from the debugger's variable views.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    int value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte kind;
    public TokenKey(int value, byte kind) : this()
    {
        SetValue(value);
        this.kind = kind;
    }

    [MarkerAttribute2]
    public int GetValue()
    {
        return value;
    }

    /// <summary>
    /// As this is a struct, SetValue changes only the instance it is called on, not copies held
    /// elsewhere.
    /// </summary>
    public void SetValue(int value)
    {
        this.value = value;
    }

    [MarkerAttribute2]
    public byte GetKind()
    {
        return kind;
    }

    public override bool Equals(object obj)
    {
        if (obj is TokenKey)
            return EqualsValue((TokenKey)obj);
        return false;
    }
    public bool EqualsValue(TokenKey other)
    {
        return other.GetValue() == GetValue();
    }
    public static bool operator ==(TokenKey left, TokenKey right)
    {
        return left.EqualsValue(right);
    }
    public static bool operator !=(TokenKey left, TokenKey right)
    {
        return !(left == right);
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
