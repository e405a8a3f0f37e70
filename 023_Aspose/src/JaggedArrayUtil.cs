using System;
using System.Collections;

internal sealed class JaggedArrayUtil
{
	public JaggedArrayUtil()
	{
	}

	public static short[][][] AllocateJagged(int outerLength, int innerLength)
	{
		short[][][] array = new short[outerLength][][];
		for (int i = 0; i < outerLength; i++)
		{
			array[i] = new short[innerLength][];
		}

		return array;
	}

	public static void AllocateWithBits(int outerLength, int innerLength, out short[][][] array, out BitArray[] array2)
	{
		array = new short[outerLength][][];
		array2 = new BitArray[outerLength];
		for (int i = 0; i < outerLength; i++)
		{
			array[i] = new short[innerLength][];
			array2[i] = new BitArray(innerLength);
		}
	}

	public static T[][] ToSquareJagged<T>(T[] array)
	{
		int num = (int)Math.Sqrt(array.Length);
		T[][] array2 = new T[num][];
		for (int i = 0; i < num; i++)
		{
			array2[i] = new T[num];
			for (int j = 0; j < num; j++)
			{
				array2[i][j] = array[j * num + i];
			}
		}

		return array2;
	}

	public static short[][][] CropJagged(short[][][] array, int num, int num2, int num3)
	{
		short[][][] array2 = new short[array.Length][][];
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] != null)
			{
				array2[i] = new short[num3][];
				for (int j = 0; j < num3; j++)
				{
					array2[i][j] = new short[num2];
					Array.Copy(array[i][j], num * 8, array2[i][j], 0, num2);
				}
			}
		}

		return array2;
	}

	public static void PasteBlock<T>(ref T[][] array, T[][] array2, int num, int num2)
	{
		for (int i = 0; i < array2.Length; i++)
		{
			for (int j = 0; j < array2[i].Length; j++)
			{
				array[num + i][num2 + j] = array2[i][j];
			}
		}
	}
}
