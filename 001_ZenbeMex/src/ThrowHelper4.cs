/*
 * Throws argument exceptions named by the ToString text of an ArgumentInfo value; neither throwing
 * method returns normally.
 */
using System;

internal static class ThrowHelper4
{
	[heg]
	internal static void ThrowArgumentNull(ArgumentInfo paramName)
	{
		throw new ArgumentNullException(GetArgumentName(paramName));
	}

	[heg]
	internal static void ThrowArgumentOutOfRange(ArgumentInfo paramName)
	{
		throw new ArgumentOutOfRangeException(GetArgumentName(paramName));
	}

	private static string GetArgumentName(ArgumentInfo paramName)
	{
		return paramName.ToString();
	}
}
