/*
 * Static helpers that allocate, reshape, crop and paste jagged arrays; they share no state and can
 * be called in any order.
 */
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

	public static void AllocateWithBits(int outerLength, int innerLength, out short[][][] blocks, out BitArray[] bitArrays)
	{
		blocks = new short[outerLength][][];
		bitArrays = new BitArray[outerLength];
		for (int i = 0; i < outerLength; i++)
		{
			blocks[i] = new short[innerLength][];
			bitArrays[i] = new BitArray(innerLength);
		}
	}

	public static T[][] ToSquareJagged<T>(T[] array)
	{
		int size = (int)Math.Sqrt(array.Length);
		T[][] result = new T[size][];
		for (int i = 0; i < size; i++)
		{
			result[i] = new T[size];
			for (int j = 0; j < size; j++)
			{
				// This reads the input column-major, so with length 9 (size 3), result[0][1] takes
				// array[3]; a non-square length drops its tail, since size is the floored square
				// root.
				result[i][j] = array[j * size + i];
			}
		}

		return result;
	}

	public static short[][][] CropJagged(short[][][] array, int blockOffset, int length, int rowCount)
	{
		short[][][] result = new short[array.Length][][];
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] != null)
			{
				result[i] = new short[rowCount][];
				for (int j = 0; j < rowCount; j++)
				{
					result[i][j] = new short[length];
					// Copying starts at blockOffset * 8, so an offset of 2 reads from index 16;
					// null outer entries stay null in the result.
					Array.Copy(array[i][j], blockOffset * 8, result[i][j], 0, length);
				}
			}
		}

		return result;
	}

	public static void PasteBlock<T>(ref T[][] target, T[][] block, int rowOffset, int columnOffset)
	{
		for (int i = 0; i < block.Length; i++)
		{
			for (int j = 0; j < block[i].Length; j++)
			{
				// Target rows must already exist and be long enough to fit the block at the given
				// offsets.
				target[rowOffset + i][columnOffset + j] = block[i][j];
			}
		}
	}
}
