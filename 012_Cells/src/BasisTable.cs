/*
 * Keeps uint-array entries derived from one seed array. AddCombination folds in the entry for each
 * set mask bit, extending the list through EnsureCount, so AddVector must run first.
 */
using System.Collections;

/// <exclude />
sealed class BasisTable : BigIntegerBase
{
	private IList vectors;

	public void AddVector(byte[] data)
	{
		uint[] array = BigMath2.bhfr(data);
		if (vectors != null)
		{
			// Data matching entry 0 keeps the list with its derived entries, while any other data
			// discards them and restarts from this seed.
			if (ByteUtil.mha(array, (uint[])vectors[0]))
			{
				return;
			}
		}
		vectors = StreamUtil.CreateListWithCapacity(8);
		vectors.Add(array);
	}

	public void AddCombination(long mask, byte[] result)
	{
		uint[] array = BigMath2.bhft();
		int num = 0;
		// Bits are read from the lowest up: mask 5 folds in entries 0 and 2 and builds entry 1 on
		// the way, while a zero or negative mask folds in none.
		while (mask > 0L)
		{
			bool isSet = (mask & 1L) != 0L;
			mask >>= 1;
			if (isSet)
			{
				this.EnsureCount(num);
				BigMath2.bhfr(array, (uint[])vectors[num]);
			}
			num++;
		}
		BigMath2.bhfr(array, result);
	}

	private void EnsureCount(int index)
	{
		int num = vectors.Count;
		if (num <= index)
		{
			uint[] vector = (uint[])vectors[num - 1];
			do
			{
				vector = ByteUtil.mhb(vector);
				BigMath2.bhfr(vector, vector);
				vectors.Add(vector);
				num = num + 1;
			}
			while (num <= index);
		}
	}
}
