/*
 * An int that may be absent, with None as the absent value. Only the constructor sets hasValue, so
 * None and default(OptionalInt) are both absent with a raw value of 0.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct OptionalInt
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OptionalInt None;

    public OptionalInt(int value)
    {
        this.value = value;
        hasValue = true;
    }

    public bool HasValue()
    {
        return hasValue;
    }

    /// <summary>
    /// Throws InvalidOperationException when absent; GetRawValue and GetValueOrDefault avoid the
    /// throw.
    /// </summary>
    public int GetValue()
    {
        if (!HasValue())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076896514));
        }

        return value;
    }

    public int GetRawValue()
    {
        return value;
    }

    public int GetValueOrDefault(int defaultValue)
    {
        if (HasValue())
        {
            return value;
        }

        return defaultValue;
    }

    public override bool Equals(object obj)
    {
        if (obj is OptionalInt other)
        {
            return EqualsOptional(other);
        }

        return false;
    }

    public bool EqualsOptional(OptionalInt other)
    {
        // Two absent values are equal because both raw values are 0; an absent value and
        // OptionalInt(0) differ on hasValue.
        if (HasValue() == other.HasValue())
        {
            return value == other.value;
        }

        return false;
    }

    public bool ContainsValue(int candidate)
    {
        if (!HasValue())
        {
            return false;
        }

        return value.Equals(candidate);
    }

    public override int GetHashCode()
    {
        // An absent value and OptionalInt(0) share hash 0; Equals still tells them apart.
        if (HasValue())
        {
            return value.GetHashCode();
        }

        return 0;
    }
}
