/*
 * Gathers small string, environment and type helpers. Every search and every prefix or suffix test
 * goes through the invariant culture's CompareInfo with ordinal options, so results compare raw
 * characters and ignore culture rules.
 */
using System;
using System.Globalization;
using System.Security;

internal static class StringUtil
{
	private static readonly CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;

	internal static bool EqualsIgnoreCase(string first, string second)
	{
		return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
	}

	internal static string GetEnvVar(string name)
	{
		// A SecurityException from reading the variable becomes null, the same result as an unset
		// variable, so callers see one outcome for both.
		try
		{
			return Environment.GetEnvironmentVariable(name);
		}
		catch (SecurityException)
		{
			return null;
		}
	}

	internal static int IndexOfChar(string source, char value)
	{
		return compareInfo.IndexOf(source, value, CompareOptions.Ordinal);
	}

	internal static int IndexOfText(string source, string value)
	{
		return compareInfo.IndexOf(source, value, CompareOptions.Ordinal);
	}

	/// <summary>
	/// Like the other index helpers this returns -1 when value does not occur, but it searches only
	/// from startIndex onward.
	/// </summary>
	internal static int IndexOfCharFrom(string source, char value, int startIndex)
	{
		return compareInfo.IndexOf(source, value, startIndex, CompareOptions.Ordinal);
	}

	internal static int IndexOfTextFrom(string source, string value, int startIndex)
	{
		return compareInfo.IndexOf(source, value, startIndex, CompareOptions.Ordinal);
	}

	internal static bool Is64Bit()
	{
		return Environment.Is64BitProcess;
	}

	internal static int LastIndexOfText(string source, string value)
	{
		return compareInfo.LastIndexOf(source, value, CompareOptions.Ordinal);
	}

	internal static bool StartsWithText(string source, string prefix)
	{
		return compareInfo.IsPrefix(source, prefix, CompareOptions.Ordinal);
	}

	internal static bool StartsWithIgnoreCase(string source, string prefix)
	{
		// OrdinalIgnoreCase folds case character by character without culture rules, so "Abc"
		// matches the prefix "aB".
		return compareInfo.IsPrefix(source, prefix, CompareOptions.OrdinalIgnoreCase);
	}

	internal static bool EndsWithText(string source, string suffix)
	{
		return compareInfo.IsSuffix(source, suffix, CompareOptions.Ordinal);
	}

	internal static string GetTypeName(object obj)
	{
		// A null obj throws NullReferenceException here, since GetType is called on it.
		return GetFullName(obj.GetType());
	}

	internal static string GetFullName(Type type)
	{
		return type.FullName;
	}
}
