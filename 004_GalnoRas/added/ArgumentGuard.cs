using System;

/// <summary>
/// Argument checks that throw the standard argument exceptions, naming the parameter.
/// </summary>
internal static class ArgumentGuard
{
	public static void NotNull(object value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void CheckNotNull(object value, string paramName)
	{
		NotNull(value, paramName);
	}

	public static void ThrowIfNull(object value, string paramName)
	{
		NotNull(value, paramName);
	}

	public static void CheckNotNullOrEmpty(string value, string paramName)
	{
		NotNull(value, paramName);
		if (value.Length == 0)
		{
			throw new ArgumentException("The value must not be empty.", paramName);
		}
	}

	public static void NotNegative(long value, string paramName)
	{
		if (value < 0)
		{
			throw new ArgumentOutOfRangeException(paramName);
		}
	}

	public static void CheckNotNegative(long value, string paramName)
	{
		NotNegative(value, paramName);
	}

	public static void CheckNonNegative(long value, string paramName)
	{
		NotNegative(value, paramName);
	}

	public static void ThrowIfNegative(long value, string paramName)
	{
		NotNegative(value, paramName);
	}

	/// <summary>
	/// Both bounds are inclusive.
	/// </summary>
	public static void CheckInRange(long value, long min, long max, string paramName)
	{
		if (value < min || value > max)
		{
			throw new ArgumentOutOfRangeException(paramName);
		}
	}

	public static void ThrowIfOutOfRange(long value, long min, long max, string paramName)
	{
		CheckInRange(value, min, max, paramName);
	}

	public static void ThrowIfArgumentOutOfRange(long value, long min, long max, string paramName)
	{
		CheckInRange(value, min, max, paramName);
	}
}
