/*
 * Compares, formats, hashes and copies arrays through static helpers. Each public equality method
 * treats the same reference, including two nulls, as equal and exactly one null as unequal. It
 * then hands off to a private Core method that checks lengths and walks indexes from last to
 * first, stopping at the first mismatch. ComputeHash, CloneBytes and CloneInts map null to 0 or
 * null, while ByteArraysEqualConstantTime and ToDisplayString expect non-null arrays.
 */
using System.Text;

internal sealed class ArrayUtilities
{
	public static bool BoolArraysEqual(bool[] a, bool[] b)
	{
		if (a == b)
		{
			return true;
		}

		if (a == null || b == null)
		{
			return false;
		}

		return BoolArraysEqualCore(a, b);
	}

	public static bool CharArraysEqual(char[] a, char[] b)
	{
		if (a == b)
		{
			return true;
		}

		if (a == null || b == null)
		{
			return false;
		}

		return CharArraysEqualCore(a, b);
	}

	public static bool ByteArraysEqual(byte[] a, byte[] b)
	{
		if (a == b)
		{
			return true;
		}

		if (a == null || b == null)
		{
			return false;
		}

		return ByteArraysEqualCore(a, b);
	}

	/// <summary>
	/// Gives the same result as ByteArraysEqual, null handling included.
	/// </summary>
	public static bool ByteArraysEqualChecked(byte[] a, byte[] b)
	{
		return ByteArraysEqual(a, b);
	}

	public static bool ByteArraysEqualConstantTime(byte[] a, byte[] b)
	{
		int index = a.Length;
		if (index != b.Length)
		{
			return false;
		}

		// ORs the XOR of every byte pair and never exits early, so the loop always covers every
		// index of equal-length arrays; e.g. {1,2} vs {1,3} gives 0, then 2^3 = 1, so the result
		// is false.
		int difference = 0;
		while (index != 0)
		{
			index--;
			difference |= a[index] ^ b[index];
		}

		return difference == 0;
	}

	public static bool IntArraysEqual(int[] a, int[] b)
	{
		if (a == b)
		{
			return true;
		}

		if (a == null || b == null)
		{
			return false;
		}

		return IntArraysEqualCore(a, b);
	}

	private static bool BoolArraysEqualCore(bool[] a, bool[] b)
	{
		int index = a.Length;
		if (index != b.Length)
		{
			return false;
		}

		while (index != 0)
		{
			index--;
			if (a[index] != b[index])
			{
				return false;
			}
		}

		return true;
	}

	private static bool CharArraysEqualCore(char[] a, char[] b)
	{
		int index = a.Length;
		if (index != b.Length)
		{
			return false;
		}

		while (index != 0)
		{
			index--;
			if (a[index] != b[index])
			{
				return false;
			}
		}

		return true;
	}

	private static bool ByteArraysEqualCore(byte[] a, byte[] b)
	{
		int index = a.Length;
		if (index != b.Length)
		{
			return false;
		}

		while (index != 0)
		{
			index--;
			if (a[index] != b[index])
			{
				return false;
			}
		}

		return true;
	}

	private static bool IntArraysEqualCore(int[] a, int[] b)
	{
		int index = a.Length;
		if (index != b.Length)
		{
			return false;
		}

		while (index != 0)
		{
			index--;
			if (a[index] != b[index])
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Joins elements with ", " inside brackets: {1,2} gives "[1, 2]" and an empty array gives
	/// "[]".
	/// </summary>
	public static string ToDisplayString(object[] a)
	{
		StringBuilder stringBuilder = new StringBuilder("[");
		if (a.Length > 0)
		{
			stringBuilder.Append(a[0]);
			for (int i = 1; i < a.Length; i++)
			{
				stringBuilder.Append(", ").Append(a[i]);
			}
		}

		stringBuilder.Append(']');
		return stringBuilder.ToString();
	}

	/// <summary>
	/// Seeds with length+1, then folds the bytes from last to first by multiplying by 257 and
	/// XORing; {1} gives 2*257 = 514, then 514^1 = 515, an empty array gives 1 and null gives 0.
	/// </summary>
	public static int ComputeHash(byte[] a)
	{
		if (a == null)
		{
			return 0;
		}

		int index = a.Length;
		int hash = index + 1;
		while (--index >= 0)
		{
			hash *= 257;
			hash ^= a[index];
		}

		return hash;
	}

	/// <summary>
	/// Array.Clone makes a shallow copy into a new array; a null argument returns null.
	/// </summary>
	public static byte[] CloneBytes(byte[] a)
	{
		if (a == null)
		{
			return null;
		}

		return (byte[])a.Clone();
	}

	public static int[] CloneInts(int[] a)
	{
		if (a == null)
		{
			return null;
		}

		return (int[])a.Clone();
	}
}
