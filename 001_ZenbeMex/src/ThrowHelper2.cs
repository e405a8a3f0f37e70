/*
 * Both helpers throw on every call and name the parameter with ArgumentInfo.ToString(); callers
 * perform the null or range check themselves.
 */
using System;
using ZenbeMex;

internal static class ThrowHelper2
{
	[dvv]
	internal static void ThrowIfNull(ArgumentInfo argument)
	{
		throw new ArgumentNullException(GetArgumentName(argument));
	}

	[dvv]
	internal static void ThrowIfOutOfRange(ArgumentInfo argument)
	{
		throw new ArgumentOutOfRangeException(GetArgumentName(argument));
	}

	private static string GetArgumentName(ArgumentInfo argument)
	{
		return argument.ToString();
	}
}
