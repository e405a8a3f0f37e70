/*
 * Static helpers for fixed seven-word ulong arrays: allocation of 7- and 14-word buffers,
 * word-by-word copy and comparison, zero and one tests, and conversion to and from BigNumber2.
 * IsOne treats index 0 as the word holding the 1, and ToBytes writes index 0 at the end of its
 * byte buffer.
 */
using System;

internal abstract class FieldElements
{
	/// <summary>
	/// Copies exactly the first seven words, so any extra words of a wide array are left as they
	/// were.
	/// </summary>
	public static void Copy(ulong[] source, ulong[] target)
	{
		target[0] = source[0];
		target[1] = source[1];
		target[2] = source[2];
		target[3] = source[3];
		target[4] = source[4];
		target[5] = source[5];
		target[6] = source[6];
	}

	public static void CopyAt(ulong[] source, int sourceOffset, ulong[] target, int targetOffset)
	{
		target[targetOffset] = source[sourceOffset];
		target[targetOffset + 1] = source[sourceOffset + 1];
		target[targetOffset + 2] = source[sourceOffset + 2];
		target[targetOffset + 3] = source[sourceOffset + 3];
		target[targetOffset + 4] = source[sourceOffset + 4];
		target[targetOffset + 5] = source[sourceOffset + 5];
		target[targetOffset + 6] = source[sourceOffset + 6];
	}

	public static ulong[] CreateNarrow()
	{
		return new ulong[7];
	}

	public static ulong[] CreateWide()
	{
		return new ulong[14];
	}

	public static bool Equal(ulong[] left, ulong[] right)
	{
		// Only indices 0 to 6 are compared, so two wide arrays compare equal whenever their first
		// seven words match.
		for (int i = 6; i >= 0; i--)
		{
			if (left[i] != right[i])
			{
				return false;
			}
		}
		return true;
	}

	public static ulong[] FromBytes(BigNumber2 value)
	{
		// 448 equals 7 × 64, matching the seven 64-bit words the loop below can fill.
		if (value.anwl() < 0 || value.anwa() > 448)
		{
			throw new ArgumentException();
		}
		ulong[] array = CreateNarrow();
		int index = 0;
		while (value.anwl() != 0)
		{
			array[index++] = (ulong)value.anwj();
			value = value.anwl(64);
		}
		return array;
	}

	public static bool IsOne(ulong[] value)
	{
		if (value[0] != 1)
		{
			return false;
		}
		for (int i = 1; i < 7; i++)
		{
			if (value[i] != 0)
			{
				return false;
			}
		}
		return true;
	}

	public static bool IsZero(ulong[] value)
	{
		for (int i = 0; i < 7; i++)
		{
			if (value[i] != 0)
			{
				return false;
			}
		}
		return true;
	}

	public static BigNumber2 ToBytes(ulong[] value)
	{
		byte[] array = new byte[56];
		for (int i = 0; i < 7; i++)
		{
			ulong word = value[i];
			// Zero words can be skipped because a new byte array is already zero-filled.
			if (word != 0)
			{
				// Word i lands at byte offset (6 - i) × 8, so word 0 fills bytes 48 to 55 and word
				// 6 fills bytes 0 to 7.
				ArrayUtil.bgqy(word, array, 6 - i << 3);
			}
		}
		return new BigNumber2(1, array);
	}
}
