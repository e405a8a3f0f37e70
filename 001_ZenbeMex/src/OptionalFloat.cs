/*
 * A float that may be absent. The default value, Null included, has no value and a zero payload,
 * and only the float constructor sets one. GetValue throws when the instance is empty, while
 * GetRawValue never throws.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct OptionalFloat
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly float _value;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool _hasValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OptionalFloat Null;

    public OptionalFloat(float value)
    {
        _value = value;
        _hasValue = true;
    }

    public bool HasValue()
    {
        return _hasValue;
    }

    public float GetValue()
    {
        if (!HasValue())
            throw new InvalidOperationException(StringTable2.Lookup(-2076895880));
        return _value;
    }

    public float GetRawValue()
    {
        return _value;
    }

    public float GetValueOrDefault(float defaultValue)
    {
        if (HasValue())
            return _value;
        return defaultValue;
    }

    public override bool Equals(object other)
    {
        return other is OptionalFloat && IsEqualTo((OptionalFloat)other);
    }

    public bool IsEqualTo(OptionalFloat other)
    {
        // Two empty instances are equal because both payloads are zero. Float == makes NaN unequal
        // to itself here, whereas EqualsValue uses Equals, where NaN matches NaN.
        return HasValue() == other.HasValue() && _value == other._value;
    }

    public bool EqualsValue(float other)
    {
        if (!HasValue()) return false;
        return _value.Equals(other);
    }

    public override int GetHashCode()
    {
        if (HasValue())
            return _value.GetHashCode();
        // All empty instances share hash 0.
        return 0;
    }
}
