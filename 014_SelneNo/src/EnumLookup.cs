/*
 * Offers bit-field tests on int codes, plus case-insensitive lookups between the parallel Names
 * and Values arrays, where entry i of one matches entry i of the other. All the range tests
 * compare codes through GetMaskedValue.
 */
using System;

internal sealed class EnumLookup
{
	protected static readonly string[] Names;

	protected static readonly int[] Values;

	private static readonly char[] TrimChars;

	public static string[] GetNames()
	{
		return EnumLookup.Names;
	}

	public static int[] GetValues()
	{
		return EnumLookup.Values;
	}

	/// <summary>
	/// Tests the top three bits of the low 16 for exactly 001: 0x2010 passes, but 0x6000 fails even
	/// though bit 13 is set.
	/// </summary>
	public static bool IsBit13Set(int value)
	{
		int expected = 8192;
		int bits = value;
		return expected == (bits & 0xE000);
	}

	public static bool IsLowByteAtLeast16(int value)
	{
		if (IsBit13Set(value))
		{
			int bits = value;
			return (bits & 0xFF) >= 16;
		}
		return false;
	}

	/// <summary>
	/// True when those top three bits are exactly 010 (0x4000); the IsPrefix tests below then also
	/// check bits 7 to 5.
	/// </summary>
	public static bool IsPrefix10(int value)
	{
		int bits = value;
		return (bits & 0xE000) == 16384;
	}

	public static bool IsPrefix000(int value)
	{
		if (IsPrefix10(value))
		{
			int bits = value;
			return (bits & 0xE0) == 0;
		}
		return false;
	}

	public static bool IsPrefix100(int value)
	{
		if (IsPrefix10(value))
		{
			int bits = value;
			return (bits & 0xE0) == 128;
		}
		return false;
	}

	public static bool IsPrefix011(int value)
	{
		if (IsPrefix10(value))
		{
			int bits = value;
			return (bits & 0xE0) == 96;
		}
		return false;
	}

	public static bool IsPrefix010(int value)
	{
		if (IsPrefix10(value))
		{
			int bits = value;
			return (bits & 0xE0) == 64;
		}
		return false;
	}

	public static bool IsPrefix001(int value)
	{
		if (IsPrefix10(value))
		{
			int bits = value;
			return (bits & 0xE0) == 32;
		}
		return false;
	}

	public static bool IsBelow16417(int value)
	{
		return GetMaskedValue(value) < GetMaskedValue(16417);
	}

	public static bool IsAtLeast16481(int value)
	{
		return GetMaskedValue(value) >= GetMaskedValue(16481);
	}

	public static bool IsAtLeast16417(int value)
	{
		return GetMaskedValue(value) >= GetMaskedValue(16417);
	}

	public static bool IsAtLeast16457(int value)
	{
		return GetMaskedValue(value) >= GetMaskedValue(16457);
	}

	public static bool IsAtLeast16466(int value)
	{
		return GetMaskedValue(value) >= GetMaskedValue(16466);
	}

	public static bool IsAtLeast16475(int value)
	{
		return GetMaskedValue(value) >= GetMaskedValue(16475);
	}

	/// <summary>
	/// Keeps bits 7 to 3 of codes in the 0x4000 group and maps all others to 0, so those others
	/// count as below every threshold. E.g. 16417 (0x4021) masks to 32, so 0x4025 also masks to 32
	/// and passes IsAtLeast16417.
	/// </summary>
	public static int GetMaskedValue(int value)
	{
		if (!IsPrefix10(value))
		{
			return 0;
		}
		int bits = value;
		return bits & 0xF8;
	}

	/// <summary>
	/// Lowercases the input and trims TrimChars from it before comparing; a null name throws.
	/// </summary>
	public static bool ContainsName(string name)
	{
		name = name.ToLower().Trim(EnumLookup.TrimChars);
		for (int i = 0; i < EnumLookup.GetNames().Length; i++)
		{
			if (EnumLookup.GetNames()[i].ToLower() == name)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the name at the first matching value, so with duplicates the first wins; no match
	/// throws.
	/// </summary>
	public static string GetName(int value)
	{
		for (int i = 0; i < EnumLookup.GetValues().Length; i++)
		{
			if (EnumLookup.GetValues()[i] == value)
			{
				return EnumLookup.GetNames()[i];
			}
		}
		throw new InvalidOperationException(StringDecoder.DecodeString(312487375));
	}

	public static int GetValue(string name)
	{
		name = name.ToLower().Trim(EnumLookup.TrimChars);
		for (int i = 0; i < EnumLookup.GetNames().Length; i++)
		{
			if (EnumLookup.GetNames()[i].ToLower() == name)
			{
				return EnumLookup.GetValues()[i];
			}
		}
		throw new ArgumentException(StringDecoder.DecodeString(312487404) + name + StringDecoder.DecodeString(312487393));
	}
}
