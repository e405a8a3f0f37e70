/*
 * Returns the value at the index of the first key, in list order, that is at least the input, or
 * defaultValue when no key qualifies.
 */
using System;
using System.Collections;
internal static class InterpolationTable
{
	private static System.Collections.ArrayList keys;
	private static System.Collections.ArrayList secondaryValues;
	private static System.Collections.ArrayList values;
	internal static float defaultValue;
	internal static float Interpolate(float input)
	{
		foreach (float key in keys)
		{
			if (key >= input)
			{
				return (float)values[keys.IndexOf(key)];
			}
		}
		return defaultValue;
	}
}
