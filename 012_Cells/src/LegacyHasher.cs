/*
 * Computes a 16-bit-range checksum of a string's ASCII bytes. Each byte is rotated by an amount
 * that depends on its position, and all results are XORed together with the length and a fixed
 * constant.
 */
using System.Text;

internal sealed class LegacyHasher
{
	internal static int ComputeChecksum(string value)
	{
		// Null or empty input returns 0 directly. Without this check, array[0] would throw on an
		// empty array.
		if (value == null || value == string.Empty)
		{
			return 0;
		}
		int[] array = LegacyHasher.RotateBytes(Encoding.ASCII.GetBytes(value));
		int num = array[0];
		for (int i = 1; i < array.Length; i++)
		{
			num ^= array[i];
		}
		num ^= array.Length;
		return num ^ 52811;
	}

	private static int[] RotateBytes(byte[] data)
	{
		int[] array = new int[data.Length];
		for (int i = 0; i < data.Length; i++)
		{
			int num = (int)data[i];
			// A byte at index i is shifted left i+1 times, and 32767 is subtracted whenever the
			// value exceeds it, so it stays within 15 bits. Example: 'A' (65) gives 130 at index 0
			// and 260 at index 1.
			for (int j = 1; j < i + 2; j++)
			{
				num <<= 1;
				if (num > 32767)
				{
					num -= 32767;
				}
			}
			array[i] = num;
		}
		return array;
	}
}
