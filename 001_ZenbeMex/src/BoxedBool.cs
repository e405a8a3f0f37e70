/*
 * Maps a bool to one of two shared sentinel objects and maps it back.
 */
using System;

///<summary>Singleton values definition</summary>
/// <exclude/>
internal static class BoxedBool
{
	public static readonly object TrueValue = new object();

	public static readonly object FalseValue = new object();

	public static object BoxBool(bool v)
	{
		if (v)
		{
			return TrueValue;
		}
		else
		{
			return FalseValue;
		}
	}
	public static bool UnboxBool(object v)
	{
		// The comparisons are by reference, so any other object, including a boxed bool, throws.
		if (v == TrueValue)
		{
			return true;
		}
		if (v == FalseValue)
		{
			return false;
		}
		throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076872790));
	}
}
