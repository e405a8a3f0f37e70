/*
 * Argument checks that throw ArgumentNullException carrying the given parameter name when the
 * value is null, and do nothing otherwise. Every overload has the same body; only the parameter
 * type differs.
 */
using System;

internal static class Guard
{
	public static void ThrowIfNull(object value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(Array value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(System.IO.Stream value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	/// <summary>
	/// An untyped null literal matches several of these overloads and fails to compile as
	/// ambiguous, so a null argument needs a typed expression.
	/// </summary>
	public static void ThrowIfNull(string value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(DecodeOptions3 value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(IImageData value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(ImageBase value, string paramName)
	{
		if (value == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}
}
