/*
 * Turns a string into an int array: each character is XORed with the character at i % 8 of a
 * looked-up key, and the resulting codes are followed by one checksum. Null gives null, and an
 * empty string gives an empty array with no checksum.
 */
using System.Text;

internal static class XorChecksum
{
	internal static int[] BuildChecksumArray(string text)
	{
		if (text == null)
		{
			return null;
		}

		if (text.Length == 0)
		{
			return new int[0];
		}

		StringBuilder builder = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			builder.Append((char)(text[i] ^ StringTable2.Lookup(-2076934287)[i % 8]));
		}

		string decoded = builder.ToString();
		int[] result = new int[decoded.Length + 1];
		// Example: decoded codes 65 and 66 give (2 + 65) % 97 = 67, then (67 + 66) % 97 = 36, so
		// the result is [65, 66, 36].
		int checksum = decoded.Length % 97;
		for (int i = 0; i < decoded.Length; i++)
		{
			result[i] = decoded[i];
			checksum = (checksum + decoded[i]) % 97;
		}

		result[decoded.Length] = checksum;
		return result;
	}
}
