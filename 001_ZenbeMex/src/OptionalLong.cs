/*
 * A long that may or may not be present, with a flag that tracks presence. Empty and default
 * instances have no value and a raw value of 0. GetValue throws when the value is absent, and
 * GetValueOrDefault returns the given fallback instead.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct OptionalLong
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly long value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool hasValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly OptionalLong Empty;

	public OptionalLong(long value)
	{
		this.value = value;
		hasValue = true;
	}

	public bool HasValue()
	{
		return hasValue;
	}

	public long GetValue()
	{
		if (!HasValue())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076895980));
		}
		return value;
	}

	/// <summary>
	/// Returns the stored long without checking presence, so an empty instance yields 0 here
	/// instead of throwing.
	/// </summary>
	public long GetRawValue()
	{
		return value;
	}

	public long GetValueOrDefault(long defaultValue)
	{
		if (HasValue())
		{
			return value;
		}
		return defaultValue;
	}

	public override bool Equals(object obj)
	{
		if (obj is OptionalLong)
		{
			return Matches((OptionalLong)obj);
		}
		return false;
	}

	/// <summary>
	/// Two empty instances match because both raw values are 0. An empty instance never matches a
	/// present 0, since the presence flags differ.
	/// </summary>
	public bool Matches(OptionalLong other)
	{
		if (HasValue() == other.HasValue())
		{
			return value == other.value;
		}
		return false;
	}

	public bool IsEqualTo(long other)
	{
		if (!HasValue())
		{
			return false;
		}
		return value == other;
	}

	public override int GetHashCode()
	{
		if (HasValue())
		{
			return value.GetHashCode();
		}
		return 0;
	}
}
