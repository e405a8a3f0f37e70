using System;

/// <summary>
/// Optional 16-bit value. default(Int16Value) has hasValue false and value 0, and only the
/// constructor sets either field.
/// </summary>
[Serializable]
internal struct Int16Value
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly short value;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    /// <summary>
    /// Never assigned, so it stays the default: no value, raw value 0.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Int16Value Null;

    public Int16Value(short value)
    {
        this.value
         = value;
        hasValue
         = true;
    }

    static Int16Value()
    {
    }

    /// <summary>
    /// Returns true if the current nullable object has a value, false otherwise.
    /// </summary>

    public bool HasValue()
    {
        return hasValue;
    }

    public short GetValue()
    {
        // Throws InvalidOperationException when empty; RawValue returns 0 instead.
        if (!HasValue())
        {
            throw new System.InvalidOperationException(StringTable.Get(1247031360));
        }
        return value;
    }

    public short RawValue()
    {
        return value;
    }

    /// <summary>
    /// Returns the value of the current nullable object if it exists,
    /// and the specified default value otherwise.
    /// </summary>

    public short GetValueOrDefault(short def)
    {
        if (HasValue())
        {
            return value;
        }
        return def;
    }

    public override bool Equals(object other)
    {
        return other is Int16Value && Equals((Int16Value)other);
    }

    /// <summary>
    /// Returns a value indicating whether the current nullable object and a specified nullable object have the same value/absence of a value.
    /// </summary>

    public bool Equals(Int16Value other)
    {
        // An empty value always holds 0, so any two empty values compare equal.
        return HasValue() == other.HasValue() && value == other.value;
    }

    public bool EqualsValue(short other)
    {
        // Null.EqualsValue(0) is false even though Null.RawValue() is 0.
        if (!HasValue())
        {
            return false;
        }
        return value.Equals(other);
    }

    /// <summary>
    /// Returns the hash code for the current nullable object.
    /// </summary>

    public override int GetHashCode()
    {
        if (HasValue())
        {
            return value.GetHashCode();
        }
        // An empty value hashes to 0, the same as a stored 0.
        return 0;
    }
}
