/*
 * Holds a char together with a flag saying whether one is present. Only the char constructor sets
 * the flag, so Empty and default instances have none. Value throws when the char is absent, while
 * UnsafeValue and GetValueOrDefault do not.
 */
using System;
using System.Diagnostics;

///<summary>
///     A character that may be absent.
///</summary>
[Serializable]
internal struct OptionalChar
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly char value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool hasValue;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static readonly OptionalChar Empty;

	public OptionalChar(char value)
	{
		this.value = value;
		hasValue = true;
	}

	static OptionalChar()
	{
	}

	public bool HasValue()
	{
		return hasValue;
	}

	public char Value()
	{
		if (!HasValue())
		{
			throw new InvalidOperationException(StringTable.cgza(1247031488));
		}

		return value;
	}

	public char UnsafeValue()
	{
		return value;
	}

	public char GetValueOrDefault(char defaultValue)
	{
		if (HasValue())
		{
			return value;
		}

		return defaultValue;
	}

	public override bool Equals(object obj)
	{
		return obj is OptionalChar other && IsEqualTo(other);
	}

	/// <summary>
	/// Two empty instances compare equal, since both hold the default char.
	/// </summary>
	public bool IsEqualTo(OptionalChar other)
	{
		return HasValue() == other.HasValue() && value == other.value;
	}

	public bool HasValueEqualTo(char other)
	{
		if (!HasValue())
		{
			return false;
		}

		return value.Equals(other);
	}

	/// <summary>
	/// Empty instances hash to 0, matching their equality.
	/// </summary>
	public override int GetHashCode()
	{
		if (HasValue())
		{
			return value.GetHashCode();
		}

		return 0;
	}
}
