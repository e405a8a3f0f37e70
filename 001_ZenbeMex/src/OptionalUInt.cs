/*
 * Holds a uint that may be absent, where both default(OptionalUInt) and None are empty. GetValue
 * throws when empty, and GetValueOrDefault substitutes the caller's value. RawValue returns the
 * field unchecked, which is 0 for an empty instance.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[Serializable]
internal struct OptionalUInt
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly uint value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool hasValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly OptionalUInt None = default(OptionalUInt);

	public OptionalUInt(uint value)
	{
		this.value = value;
		this.hasValue = true;
	}

	public bool HasValue()
	{
		return this.hasValue;
	}

	public uint GetValue()
	{
		if (!this.HasValue())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076895838));
		}
		return this.value;
	}

	public uint RawValue()
	{
		return this.value;
	}

	public uint GetValueOrDefault(uint defaultValue)
	{
		if (this.HasValue())
		{
			return this.value;
		}
		return defaultValue;
	}

	public override bool Equals(object obj)
	{
		return obj is OptionalUInt && this.Equals((OptionalUInt)obj);
	}

	public bool Equals(OptionalUInt other)
	{
		// Two empty instances are equal because both fields are 0. An empty instance never equals
		// one holding 0, since HasValue differs.
		return this.HasValue() == other.HasValue() && this.value == other.value;
	}

	public bool ContainsValue(uint other)
	{
		return this.HasValue() && this.value.Equals(other);
	}

	public override int GetHashCode()
	{
		// Empty hashes to 0, the same as a held 0, since uint 0 hashes to 0.
		if (this.HasValue())
		{
			return this.value.GetHashCode();
		}
		return 0;
	}
}
