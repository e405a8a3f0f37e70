/*
 * Holds an optional ulong where only the constructor sets the flag, so default(OptionalULong) and
 * Empty have no value and GetValue throws InvalidOperationException for them.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct OptionalULong
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ulong _value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _hasValue;

    public OptionalULong(ulong value)
    {
        _value = value;
        _hasValue = true;
    }

    public bool HasValue()
    {
        return _hasValue;
    }

    public ulong GetValue()
    {
        if (!HasValue())
        {
            throw new InvalidOperationException("Vk Nullable object must have a value.");
        }

        return _value;
    }

    /// <summary>
    /// Returns the stored value without checking the flag; an unset instance gives 0, since only
    /// the constructor writes the field.
    /// </summary>
    public ulong GetRawValue()
    {
        return _value;
    }

    public ulong GetValueOrDefault(ulong defaultValue)
    {
        return HasValue() ? _value : defaultValue;
    }

    public override bool Equals(object obj)
    {
        return obj is OptionalULong && Equals2((OptionalULong)obj);
    }

    /// <summary>
    /// Two unset instances are equal because both hold 0; a set 0 differs from an unset instance
    /// through the flag, which also gives unset instances hash code 0.
    /// </summary>
    public bool Equals2(OptionalULong other)
    {
        return HasValue() == other.HasValue() && _value == other._value;
    }

    public bool HasValueEqualTo(ulong value)
    {
        return HasValue() && _value.Equals(value);
    }

    public override int GetHashCode()
    {
        return HasValue() ? _value.GetHashCode() : 0;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OptionalULong Empty;
}
