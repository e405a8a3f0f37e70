/*
 * Makes copies of arrays, and of int-keyed dictionaries that hold arrays or lists, so that a
 * caller can change a copy without touching the source container. Only the containers are new:
 * each element is assigned as it is.
 */
using System.Collections.Generic;

internal static class ArrayHelper
{
	public static int[] CopyArray(int[] source)
	{
		// A null source throws on Length, and an empty source gives an empty array; the same holds
		// for the other array overloads.
		int[] array = new int[source.Length];
		for (int i = 0; i < source.Length; i++)
		{
			array[i] = source[i];
		}
		return array;
	}

	public static string[] CopyArray(string[] source)
	{
		string[] array = new string[source.Length];
		for (int i = 0; i < source.Length; i++)
		{
			array[i] = source[i];
		}
		return array;
	}

	public static Margins3[] CopyArray(Margins3[] source)
	{
		Margins3[] array = new Margins3[source.Length];
		for (int i = 0; i < source.Length; i++)
		{
			array[i] = source[i];
		}
		return array;
	}

	public static Dictionary<int, Margins3[]> CopyArray(Dictionary<int, Margins3[]> source)
	{
		Dictionary<int, Margins3[]> copy = new Dictionary<int, Margins3[]>();
		foreach (KeyValuePair<int, Margins3[]> pair in source)
		{
			// Each value array is copied as well, so the result shares no arrays with the source;
			// a null value array throws.
			copy[pair.Key] = ArrayHelper.CopyArray(pair.Value);
		}
		return copy;
	}

	public static Dictionary<int, int[]> CopyArray(Dictionary<int, int[]> source)
	{
		Dictionary<int, int[]> copy = new Dictionary<int, int[]>();
		foreach (KeyValuePair<int, int[]> pair in source)
		{
			copy[pair.Key] = ArrayHelper.CopyArray(pair.Value);
		}
		return copy;
	}

	public static Dictionary<int, List<int>> CopyArray(Dictionary<int, List<int>> source)
	{
		Dictionary<int, List<int>> copy = new Dictionary<int, List<int>>();
		foreach (KeyValuePair<int, List<int>> pair in source)
		{
			// The List copy constructor gives each key its own list; a null list throws
			// ArgumentNullException.
			copy[pair.Key] = new List<int>(pair.Value);
		}
		return copy;
	}
}
