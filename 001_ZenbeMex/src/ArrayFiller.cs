/// <summary>
/// Fills every element of an int or byte array with one value, using a plain loop for short arrays
/// and doubling block copies for longer ones.
/// </summary>
internal sealed class ArrayFiller
{
	public ArrayFiller()
	{
	}

	public static void FillInts(int[] array, int value)
	{
		int length = array.Length;
		int index;
		// Arrays under eight elements are filled back to front, one element at a time; an empty
		// array writes nothing.
		if (length < 8)
		{
			index = length - 1;
			while (index >= 0)
			{
				array[index] = value;
				index--;
			}
		}
		else
		{
			int half = length >> 1;
			for (index = 0; index < 4; index++)
			{
				array[index] = value;
			}
			// Each pass copies the filled prefix onto the next stretch, doubling it. For length
			// 20, half is 10: 4 seeded, copies reach 8 and then 16, and the loop stops because 16
			// exceeds 10.
			for (; index <= half; index <<= 1)
			{
				System.Array.Copy(array, 0, array, index, index);
			}
			// The remaining tail, 4 elements in that example, is copied from the start of the
			// array.
			if (index < length)
			{
				System.Array.Copy(array, 0, array, index, length - index);
			}
		}
	}

	public static void FillBytes(byte[] array, byte value)
	{
		int length = array.Length;
		int index;
		if (length < 8)
		{
			index = length - 1;
			while (index >= 0)
			{
				array[index] = value;
				index--;
			}
		}
		else
		{
			int half = length >> 1;
			for (index = 0; index < 4; index++)
			{
				array[index] = value;
			}
			// Same doubling scheme as FillInts, applied to bytes.
			for (; index <= half; index <<= 1)
			{
				System.Array.Copy(array, 0, array, index, index);
			}
			if (index < length)
			{
				System.Array.Copy(array, 0, array, index, length - index);
			}
		}
	}
}
