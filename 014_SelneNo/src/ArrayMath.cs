/*
 * Rescales float lists in place and finds their extremes. Both rescaling methods call GetMinMax
 * first, change the caller's list and return that same list.
 */
using System;
using System.Collections.Generic;

[ApiAttribute]
internal static class ArrayMath
{
	[ApiAttribute]
	public static T NormalizeToUnit<T>(T values) where T : IList<float>
	{
		GetMinMax((IEnumerable<float>)values, out var min, out var max);
		// If every value is equal the range is 0, so values are only shifted to 0 and never
		// divided. For example, [2,4,6] gives min 2 and range 4, which yields [0,0.5,1].
		float range = max - min;
		for (int i = 0; i < values.Count; i++)
		{
			values[i] -= min;
			if (range != 0f)
			{
				values[i] /= range;
			}
		}
		return values;
	}

	[ApiAttribute]
	public static T InvertRange<T>(T values) where T : IList<float>
	{
		GetMinMax((IEnumerable<float>)values, out var min, out var max);
		for (int i = 0; i < values.Count; i++)
		{
			float value = values[i];
			values[i] = max - value;
		}
		return values;
	}

	[ApiAttribute]
	public static void GetMinMax<T>(IEnumerable<T> values, out T min, out T max) where T : IComparable<T>
	{
		T first = default(T);
		min = default(T);
		max = default(T);
		foreach (T item in values)
		{
			first = item;
			min = first;
			max = first;
			break;
		}
		foreach (T item2 in values)
		{
			if (item2.CompareTo(min) < 0)
			{
				min = item2;
			}
			if (item2.CompareTo(max) > 0)
			{
				max = item2;
			}
		}
	}
}
