/*
 * Holds an optional long as a value plus a presence flag, and a default instance is empty. Only
 * Value throws on an empty instance, while the other members fall back to the given default, null
 * equality, zero or empty text.
 */
using System;

internal struct NullableInt64
{
	private bool hasValue;

	internal long storedValue;

	public NullableInt64(long value)
	{
		storedValue = value;
		hasValue = true;
	}

	public bool HasValue()
	{
		return hasValue;
	}

	public long Value()
	{
		if (!HasValue())
		{
			throw new System.InvalidOperationException(StringTable.DecodeString(2109705746));
		}
		return storedValue;
	}

	public long RawValue()
	{
		return storedValue;
	}

	public long GetValueOrDefault(long defaultValue)
	{
		if (!HasValue())
		{
			return defaultValue;
		}
		return storedValue;
	}

	public override bool Equals(object other)
	{
		if (!HasValue())
		{
			return other == null;
		}
		if (other == null)
		{
			return false;
		}
		// Only a boxed long of equal value matches: Equals(5L) is true, but a boxed int 5 or
		// another NullableInt64 gives false.
		return storedValue.Equals(other);
	}

	public override int GetHashCode()
	{
		if (!HasValue())
		{
			return 0;
		}
		return storedValue.GetHashCode();
	}

	public override string ToString()
	{
		if (!HasValue())
		{
			return string.Empty;
		}
		return storedValue.ToString();
	}
}
