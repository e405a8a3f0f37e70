/*
 * Splits colon-qualified names into a prefix and a local name, and builds
 * ArgumentOutOfRangeException messages that append the actual value.
 */
using System;

namespace ZenbeMex;

internal static class QualifiedNameHelper
{
	public static ArgumentOutOfRangeException CreateOutOfRange(string paramName, object actualValue, string text)
	{
		string message = text + Environment.NewLine + string.Format(StringTable2.Lookup(-2076723176), actualValue);
		return new ArgumentOutOfRangeException(paramName, message);
	}

	public static string GetPrefix(string name)
	{
		SplitPrefix(name, out var prefix, out var _);
		return prefix;
	}

	public static void SplitPrefix(string name, out string prefix, out string localName)
	{
		// Splits at the first colon only when it has text on both sides. "a:b:c" gives "a" and
		// "b:c", while ":b" or "a:" keeps the whole name with a null prefix.
		int num = name.IndexOf(':');
		if (num == -1 || num == 0 || name.Length - 1 == num)
		{
			prefix = null;
			localName = name;
		}
		else
		{
			prefix = name.Substring(0, num);
			localName = name.Substring(num + 1);
		}
	}
}
