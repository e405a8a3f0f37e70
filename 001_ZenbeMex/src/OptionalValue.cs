/*
 * Holds an optional ulong. The constructor marks it set, while default and Empty are unset with
 * value 0. Equality and hashing treat all unset instances as equal, and Contains and GetValue
 * refuse the unset state.
 */
using System;
using System.Diagnostics;

[Serializable]
internal struct OptionalValue
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly ulong value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool hasValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly OptionalValue Empty;

	public OptionalValue(ulong value)
	{
		this.value = value;
		hasValue = true;
	}

	public bool IsSet()
	{
		return hasValue;
	}

	public ulong GetValue()
	{
		if (!IsSet())
		{
			throw new InvalidOperationException(StringTable2.Lookup(-2076895745));
		}
		return value;
	}

	/// <summary>
	/// Returns the stored value even when unset, which is 0 for default instances.
	/// </summary>
	public ulong GetRawValue()
	{
		return value;
	}

	public ulong GetValueOrDefault(ulong defaultValue)
	{
		if (IsSet())
		{
			return value;
		}
		return defaultValue;
	}

	public override bool Equals(object other)
	{
		return other is OptionalValue && IsSameAs((OptionalValue)other);
	}

	/// <summary>
	/// Both flags must match. Unset instances always hold 0, so two unset values compare equal,
	/// which matches GetHashCode returning 0 for them.
	/// </summary>
	public bool IsSameAs(OptionalValue other)
	{
		if (IsSet() == other.IsSet())
		{
			return value == other.value;
		}
		return false;
	}

	/// <summary>
	/// An unset value contains nothing, not even 0.
	/// </summary>
	public bool Contains(ulong candidate)
	{
		if (!IsSet())
		{
			return false;
		}
		return value.Equals(candidate);
	}

	public override int GetHashCode()
	{
		if (IsSet())
		{
			return value.GetHashCode();
		}
		return 0;
	}
}
