/*
 * Converts between bool and TriState, where Undefined means no value: one-argument ToBool throws
 * InvalidOperationException on Undefined, while the two-argument overload returns the given
 * default instead.
 */
using System;

internal static class TriStateConverter
{
	public static TriState FromBool(bool flag)
	{
		if (!flag)
		{
			return TriState.False;
		}
		return TriState.True;
	}

	public static bool HasValue(TriState value)
	{
		return value != TriState.Undefined;
	}

	public static bool ToBool(TriState value)
	{
		if (HasValue(value))
		{
			return value == TriState.True;
		}
		throw new InvalidOperationException();
	}

	public static bool ToBool(TriState value, bool defaultValue)
	{
		if (!HasValue(value))
		{
			return defaultValue;
		}
		return ToBool(value);
	}
}
