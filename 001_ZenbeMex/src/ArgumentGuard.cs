/*
 * Static guards that throw ArgumentException, ArgumentNullException or
 * ArgumentOutOfRangeException, most with messages from StringTable2, plus a clamp and null and
 * type comparison predicates. The double checks also test NaN, because NaN fails every ordered
 * comparison and would otherwise pass.
 */
using System;

internal static class ArgumentGuard
{
	public static void Require(string value, string name)
	{
		// Null and empty both throw ArgumentException here, not ArgumentNullException.
		if (string.IsNullOrEmpty(value))
		{
			throw new ArgumentException(StringTable2.Lookup(-2076846112), name);
		}
	}

	public static bool IsSameType(object first, object second)
	{
		return first != null && second != null && first.GetType() == second.GetType();
	}

	public static void NotNull(object value, string name)
	{
		// The parameter is typed object, so this binds to the object overload, and an empty string
		// passes.
		Require(value, name);
	}

	public static void Require(object value, string name)
	{
		if (value == null)
		{
			throw new ArgumentNullException(name);
		}
	}

	/// <summary>
	/// Both bounds are inclusive: with min 1 and max 10, the value 10 passes and 11 throws.
	/// </summary>
	public static void Require(int value, int min, int max, string name)
	{
		if (value < min || value > max)
		{
			throw new ArgumentOutOfRangeException(name, string.Format(StringTable2.Lookup(-2076846539), min, max));
		}
	}

	public static void Require(double value, double min, double max, string name)
	{
		if (value < min || value > max || double.IsNaN(value))
		{
			throw new ArgumentOutOfRangeException(name, string.Format(StringTable2.Lookup(-2076846539), min, max));
		}
	}

	public static void Require(int value, string name)
	{
		// Zero is rejected along with negatives; RequireNonNegative is the overload that allows
		// zero.
		if (value <= 0)
		{
			throw new ArgumentOutOfRangeException(name, StringTable2.Lookup(-2076846527));
		}
	}

	public static void Require(double value, string name)
	{
		if (value <= 0.0 || double.IsNaN(value))
		{
			throw new ArgumentOutOfRangeException(name, StringTable2.Lookup(-2076846527));
		}
	}

	public static void RequireNonNegative(int value, string name)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(name, StringTable2.Lookup(-2076846496));
		}
	}

	public static void RequireNonNegative(double value, string name)
	{
		if (value < 0.0 || double.IsNaN(value))
		{
			throw new ArgumentOutOfRangeException(name, StringTable2.Lookup(-2076846496));
		}
	}

	/// <summary>
	/// Out-of-range values map to belowMinResult or aboveMaxResult rather than to the bound, unless
	/// throwIfOutOfRange is set; e.g. value 12 with max 10 and aboveMaxResult 0 returns 0. NaN
	/// fails both comparisons and comes back unchanged.
	/// </summary>
	public static double Clamp(double value, double min, double belowMinResult, double max, double aboveMaxResult, bool throwIfOutOfRange, string name)
	{
		double result;
		if (value < min)
		{
			if (throwIfOutOfRange)
			{
				throw new ArgumentOutOfRangeException(name);
			}
			result = belowMinResult;
		}
		else if (value > max)
		{
			if (throwIfOutOfRange)
			{
				throw new ArgumentOutOfRangeException(name);
			}
			result = aboveMaxResult;
		}
		else
		{
			result = value;
		}
		return result;
	}

	public static bool IsExactlyOneNull(object first, object second)
	{
		return (first == null) ^ (second == null);
	}

	public static bool AreBothNotNull(object first, object second)
	{
		return first != null && second != null;
	}

	public static bool AreBothNull(object first, object second)
	{
		return first == null && second == null;
	}

	public static bool AreEquivalent(object first, object second)
	{
		// Compares runtime type and GetHashCode, not Equals; two nulls give false.
		return ArgumentGuard.AreBothNotNull(first, second) && first.GetType() == second.GetType() && first.GetHashCode() == second.GetHashCode();
	}
}
