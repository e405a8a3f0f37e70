/*
 * Copies every value of enum type T into a new list.
 */
using System;
using System.Collections.Generic;

internal static class EnumHelper3
{
	public static IEnumerable<T> GetEnumValues<T>()
	{
		return new List<T>((T[])Enum.GetValues(typeof(T)));
	}
}
