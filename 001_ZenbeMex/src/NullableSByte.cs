/*
 * Holds an optional sbyte as a value plus a set flag. The default instance, which is what Null
 * holds, is unset with value zero. GetValue throws when unset, while RawValue and
 * GetValueOrDefault do not.
 */
using System;
using System.Runtime.InteropServices;

[Serializable, StructLayout(LayoutKind.Sequential)]
internal struct NullableSByte
{
    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly sbyte value;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly bool hasValue;

    [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly NullableSByte Null;

    public NullableSByte(sbyte value)
    {
        this.value = value;
        this.hasValue = true;
    }

    public bool IsSet()
    {
        return this.hasValue;
    }

    public sbyte GetValue()
    {
        if (!this.IsSet())
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2076895966));
        }
        return this.value;
    }

    public sbyte RawValue()
    {
        return this.value;
    }

    public sbyte GetValueOrDefault(sbyte defaultValue)
    {
        if (this.IsSet())
        {
            return this.value;
        }
        return defaultValue;
    }

    public override bool Equals(object obj)
    {
        return obj is NullableSByte && this.IsEqualTo((NullableSByte)obj);
    }

    public bool IsEqualTo(NullableSByte other)
    {
        // Any two unset instances compare equal, because the only constructor sets both fields, so
        // an unset instance always carries value zero.
        return this.IsSet() == other.IsSet() && this.value == other.value;
    }

    public bool HasSameValue(sbyte other)
    {
        return this.IsSet() && this.value.Equals(other);
    }

    public override int GetHashCode()
    {
        // Unset instances all hash to 0, which is consistent with all of them comparing equal.
        if (this.IsSet())
        {
            return this.value.GetHashCode();
        }
        return 0;
    }
}
