internal sealed class ArrayFiller
{
	public ArrayFiller()
	{
	}

	public static void FillInts(int[] array, int value)
	{
		int num = array.Length;
		int num2;
		// Short arrays are filled one element at a time; an empty array is left untouched.
		if (num < 8)
		{
			num2 = num - 1;
			while (num2 >= 0)
			{
				array[num2] = value;
				num2--;
			}
		}
		else
		{
			// Seeds four slots, then doubles the filled prefix by copying it onto itself; e.g.
			// length 20 fills 4, 8, 16, then copies the last 4.
			int num3 = num >> 1;
			for (num2 = 0; num2 < 4; num2++)
			{
				array[num2] = value;
			}
			for (; num2 <= num3; num2 <<= 1)
			{
				System.Array.Copy(array, 0, array, num2, num2);
			}
			if (num2 < num)
			{
				System.Array.Copy(array, 0, array, num2, num - num2);
			}
		}
	}

	public static void FillBytes(byte[] array, byte value)
	{
		int num = array.Length;
		int num2;
		if (num < 8)
		{
			num2 = num - 1;
			while (num2 >= 0)
			{
				array[num2] = value;
				num2--;
			}
		}
		else
		{
			int num3 = num >> 1;
			for (num2 = 0; num2 < 4; num2++)
			{
				array[num2] = value;
			}
			for (; num2 <= num3; num2 <<= 1)
			{
				System.Array.Copy(array, 0, array, num2, num2);
			}
			if (num2 < num)
			{
				System.Array.Copy(array, 0, array, num2, num - num2);
			}
		}
	}
}
