/*
 * Small array helpers: a byte-pattern search, a builder for runs of consecutive integers, and a
 * map from each value to its position.
 */
using System.Collections.Generic;

internal static class ArrayUtilities
{
	public static int FindSequence(byte[] data, byte[] pattern)
	{
		// The loop stops at the last start where the whole pattern still fits; for example, data
		// of length 10 and a pattern of length 3 are checked at starts 0 to 7. The first match
		// wins, and -1 means no match.
		for (int num = 0; num <= data.Length - pattern.Length; num++)
		{
			if (data[num] == pattern[0])
			{
				bool flag = false;
				for (int num2 = 0; num2 < pattern.Length; num2++)
				{
					if (data[num + num2] != pattern[num2])
					{
						flag = false;
						break;
					}
					flag = true;
				}
				if (flag)
				{
					return num;
				}
			}
		}
		return -1;
	}

	public static int[] CreateSequence(int start, int count)
	{
		int[] result = new int[count];
		for (int num = 0; num < count; num++)
		{
			result[num] = start + num;
		}
		return result;
	}

	public static Dictionary<int, int> BuildIndexMap(int[] values)
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		for (int i = 0; i < values.Length; i++)
		{
			// Positions are 1-based, so {7, 9} maps 7 to 1 and 9 to 2. A repeated value makes
			// Dictionary.Add throw.
			dictionary.Add(values[i], i + 1);
		}
		return dictionary;
	}
}
