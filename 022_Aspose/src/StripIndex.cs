/// <summary>
/// Builds stripCount + 1 boundary offsets spaced stripSize apart from 0, with the last one forced
/// to totalLength. FindSegment binary-searches for the strip that holds a position. For example,
/// totals 10, 3 and 4 give offsets 0, 4, 8 and 10, and position 9 falls in segment 2.
/// </summary>
internal sealed class StripIndex
{
	public StripIndex(int totalLength, int stripCount, int stripSize)
	{
		int[] array = new int[stripCount + 1];
		for (int i = 0; i < array.Length - 1; i++)
		{
			array[i + 1] = array[i] + stripSize;
		}
		array[array.Length - 1] = totalLength;
		this.offsets = array;
	}

	public int GetLength()
	{
		return this.offsets.Length;
	}

	public int this[int index]
	{
		get
		{
			return this.offsets[index];
		}
	}

	public int FindSegment(int position)
	{
		int high = this.offsets.Length;
		int low = 0;
		while (high - low > 1)
		{
			int middle = high + low >> 1;
			if (position == this.offsets[middle])
			{
				low = middle;
				break;
			}
			if (position < this.offsets[middle])
			{
				high = middle;
			}
			else
			{
				low = middle;
			}
		}
		return low;
	}

	private readonly int[] offsets;
}
