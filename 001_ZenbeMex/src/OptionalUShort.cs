/*
 * Wraps a ushort with a flag that records whether a value was set. Only the constructor sets the
 * flag; default and Empty have the flag false and value 0.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[Serializable]
internal struct OptionalUShort
{
    public OptionalUShort(ushort value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool HasValue()
    {
        return this.hasValue;
    }

    public ushort GetValue()
    {
        if (!this.HasValue())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076895851));
        }
        return this.value;
    }

    /// <summary>
    /// This skips the check, so an empty instance returns 0 instead of throwing.
    /// </summary>
    public ushort GetRawValue()
    {
        return this.value;
    }

    public ushort GetValueOrDefault(ushort defaultValue)
    {
        if (this.HasValue())
        {
            return this.value;
        }
        return defaultValue;
    }

    public override bool Equals(object obj)
    {
        return obj is OptionalUShort && this.IsEqualTo((OptionalUShort)obj);
    }

    /// <summary>
    /// Two empty instances compare equal, because the only way to get one is the default state with
    /// value 0.
    /// </summary>
    public bool IsEqualTo(OptionalUShort other)
    {
        return this.HasValue() == other.HasValue() && this.value == other.value;
    }

    public bool HasValueEqualTo(ushort other)
    {
        return this.HasValue() && this.value.Equals(other);
    }

    /// <summary>
    /// An empty instance and one holding 0 both hash to 0, but Equals still tells them apart
    /// through the flag.
    /// </summary>
    public override int GetHashCode()
    {
        if (this.HasValue())
        {
            return this.value.GetHashCode();
        }
        return 0;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ushort value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly OptionalUShort Empty = default(OptionalUShort);
}
