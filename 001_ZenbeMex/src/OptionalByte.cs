/*
 * Holds a byte together with a flag for whether it was set, so an absent value stays distinct from
 * a stored zero. The default struct value, and so None, has no value, while the constructor always
 * sets the flag. Equality and hashing include the flag, but GetRawValue returns the stored byte
 * even when the value is absent.
 */
using System;

/// <summary>
/// Byte value that may be absent.
/// </summary>
[Serializable]
internal struct OptionalByte
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly byte value;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool hasValue;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly OptionalByte None;

    public OptionalByte(byte value)
    {
        this.value = value;
        hasValue = true;
    }

    static OptionalByte()
    {
        None = new OptionalByte();
    }

    public bool HasValue()
    {
        return hasValue;
    }

    public byte GetValue()
    {
        if (!HasValue())
            throw new InvalidOperationException(StringTable2.Lookup(-2076896759));
        return value;
    }        

    public byte GetRawValue()
    {
        return value;
    }

    public byte GetValueOrDefault(byte def)
    {
        if (HasValue())
            return value;
        return def;
    }

    public override bool Equals(object obj)
    {
        return (obj is OptionalByte) && EqualsOther((OptionalByte)obj);
    }

    public bool EqualsOther(OptionalByte other)
    {
        // An absent instance always stores 0, because only the constructor writes value. So two
        // absent values compare equal, while None and new OptionalByte(0) differ only by the flag.
        return HasValue() == other.HasValue() && value == other.value;
    }

    public bool ContainsValue(byte other)
    {
        if (!HasValue())
            return false;
        return value.Equals(other);
    }

    public override int GetHashCode()
    {
        // None and new OptionalByte(0) both hash to 0, which is allowed because Equals still tells
        // them apart.
        if (HasValue())
            return value.GetHashCode();
        else
            return 0;
    }
}
