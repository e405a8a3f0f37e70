/*
 * Both helpers pick one of two values with a single CompareTo call on the first, then cast the
 * chosen argument through object to T.
 */
using System;

internal sealed class MinMaxHelper
{
	public static T Min<T>(IComparable<T> first, IComparable<T> second)
	{
		return (first.CompareTo((T)(object)second) > 0) ? ((T)(object)first) : ((T)(object)second);
	}

	public static T Max<T>(IComparable<T> first, IComparable<T> second)
	{
		return (first.CompareTo((T)(object)second) < 0) ? ((T)(object)first) : ((T)(object)second);
	}
}
