/*
 * Converts between non-negative integers and digit strings. TryDecode reads base-32 digits '0'–'9'
 * then 'A'–'V' and fails on any other character or once the value passes int.MaxValue. Encode
 * emits digits from Alphabet in base Alphabet.Length, most significant first, and left-pads with
 * '0' up to minLength.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Text;
using B = System.Security.Cryptography;
using A = System.Runtime.CompilerServices;
namespace ZenbeMex;

internal static class Base32Codec
{
	private static readonly char[] Alphabet = StringTable2.Lookup(-2076929844).ToCharArray();

	/// <summary>
	/// Example: "1V" gives 1 × 32 + 31 = 63. An empty string returns true with 0. Lowercase letters
	/// fail because DigitValue accepts only uppercase.
	/// </summary>
	public static bool TryDecode(string text, out int value)
	{
		value = 0;
		long result = 0L;
		string source = text;
		for (int i = 0; i < source.Length; i++)
		{
			int digit = DigitValue(source[i]);
			if (digit == -1)
			{
				return false;
			}
			result *= 32L;
			result += digit;
			// The check runs after every digit, so the long never exceeds int.MaxValue × 32 + 31
			// and cannot overflow.
			if (result > int.MaxValue)
			{
				return false;
			}
		}
		value = (int)result;
		return true;
	}

	public static string Encode(long value, int minLength)
	{
		StringBuilder builder = new StringBuilder();
		// The do-while emits at least one digit, so 0 encodes as Alphabet[0] before any padding.
		do
		{
			char digit = Alphabet[(int)(value % Alphabet.Length)];
			builder.Insert(0, digit);
		}
		while ((value /= Alphabet.Length) > 0);
		while (builder.Length < minLength)
		{
			builder.Insert(0, '0');
		}
		return builder.ToString();
	}

	private static int DigitValue(char c)
	{
		if (c >= '0' && c <= '9')
		{
			return c - 48;
		}
		if (c >= 'A' && c <= 'V')
		{
			return c - 65 + 10;
		}
		return -1;
	}
}
