/*
 * Static helpers for cell values. One sorts floats from largest to smallest in place. One compares
 * a value's string form with two pooled strings. One reduces an array of values to a three-way
 * True, False or Mixed result.
 */
using System;
using Aspose.Cells.GridDesktop;

internal struct ArrayOps
{
	internal static void SortDescending(float[] values)
	{
		int num = values.Length;
		// This is a selection sort. Each pass finds the largest value at or after i and swaps it
		// into slot i, so {1, 3, 2} becomes {3, 2, 1}.
		for (int i = 0; i < num - 1; i++)
		{
			int num2 = i;
			for (int j = i + 1; j < num; j++)
			{
				if (values[j] > values[num2])
				{
					num2 = j;
				}
			}
			float num3 = values[num2];
			values[num2] = values[i];
			values[i] = num3;
		}
	}

	internal static bool IsSpecialValue(eil value)
	{
		if (value.ToString() == StringPool.Lookup(-187700885))
		{
			return true;
		}
		if (value.ToString() == StringPool.Lookup(-187700869))
		{
			return false;
		}
		return false;
	}

	internal static iph EvaluateLogical(eil[] values)
	{
		iph result = iph.Mixed;
		int num = values.Length;
		// An empty array keeps the Mixed default.
		if (num <= 0)
		{
			return result;
		}
		int[] array = new int[num];
		eil item = null;
		for (int i = 0; i < num; i++)
		{
			item = values[i];
			// Boolean and text items always count as 1. Other items count as 1 only when aspo
			// converts to a non-negative integer.
			if (item.aspp == CellKind3.Boolean || item.aspp == CellKind3.Text)
			{
				array[i] = 1;
			}
			else if (Convert.ToInt32(item.aspo) >= 0)
			{
				array[i] = 1;
			}
			else
			{
				array[i] = 0;
			}
		}
		int num2 = array.Length;
		if (num2 > 0)
		{
			int num3 = 1;
			int num4 = 0;
			for (int j = 0; j < num2; j++)
			{
				num3 *= array[j];
			}
			// A product of 1 means every flag is 1, which gives True. A sum of 0 means every flag
			// is 0, which gives False. Any mix keeps Mixed.
			if (num3 == 1)
			{
				result = iph.True;
			}
			for (int k = 0; k < num2; k++)
			{
				num4 += array[k];
			}
			if (num4 == 0)
			{
				result = iph.False;
			}
		}
		return result;
	}
}
