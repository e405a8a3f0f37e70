/*
 * An optional long: the constructor marks a value as present, while a default instance has none.
 * GetValue throws when the value is absent, GetValueOrDefault substitutes its argument, and
 * GetRawValue returns the field either way.
 */
using System;

internal struct NullableInt64
{
	private bool hasValue;

	internal long value;

	public NullableInt64(long initialValue)
	{
		value = initialValue;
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
			throw new InvalidOperationException(StringTable.GetString(1523546231));
		}
		return value;
	}

	public long GetRawValue()
	{
		return value;
	}

	public long GetValueOrDefault(long defaultValue)
	{
		if (!HasValue())
		{
			return defaultValue;
		}
		return value;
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
		// Int64.Equals(object) is true only for a boxed long of equal value.
		return value.Equals(other);
	}

	public override int GetHashCode()
	{
		if (!HasValue())
		{
			return 0;
		}
		return value.GetHashCode();
	}

	public override string ToString()
	{
		if (!HasValue())
		{
			return string.Empty;
		}
		return value.ToString();
	}
}
