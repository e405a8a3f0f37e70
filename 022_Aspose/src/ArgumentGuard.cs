/*
 * Null-argument checks: each overload tests one value and, if it is null, throws
 * ArgumentNullException with the given parameter name; otherwise it returns without effect. The
 * overloads differ only in parameter type, so the compiler picks the most specific one at the call
 * site while the behaviour stays identical.
 */
using System;
using System.IO;

internal static class ArgumentGuard
{
	public static void ThrowIfNull(object a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(Array a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(Stream a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(string a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(Aspose.PSD.LoadOptions a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(Aspose.PSD.ImageOptionsBase a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNull(Aspose.PSD.Image a, string paramName)
	{
		if (a == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}
}
