/*
 * Static null guards that throw ArgumentNullException with the given parameter name and do nothing
 * for non-null arguments. The typed overloads let callers check objects, arrays, streams, strings,
 * load options, image options and images without casting each to object.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.ImageOptions;

internal static class ArgumentGuard3
{
	/// <summary>
	/// Accepts any reference type; each typed overload below runs the same check.
	/// </summary>
	public static void ThrowIfNullObject(object? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNullArray(Array? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNullStream(Stream? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNullString(string? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNullLoadOptions(LoadOptions? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNullImageOptions(ImageOptionsBase? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}

	public static void ThrowIfNullImage(ZenviNor.Image? argument, string paramName)
	{
		if (argument == null)
		{
			throw new ArgumentNullException(paramName);
		}
	}
}
