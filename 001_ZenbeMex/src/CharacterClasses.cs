/*
 * Sorts integer codes into groups by bit fields and maps codes to and from names held in two
 * parallel tables. Bits 13–15 (mask 0xE000) decide the group. IsSpaceClass needs 0x2000 there and
 * IsClassMask needs 0x4000, so codes such as 0 or 24580 (0x6004) pass neither. For IsClassMask
 * codes, the IsLevel tests read bits 5–7, while ClassLevel keeps bits 3–7. Every threshold test
 * compares ClassLevel results, and any code outside IsClassMask ranks 0.
 */
using System;

internal static class CharacterClasses
{
	/// <summary>
	/// Entry i here is the name for classCodes[i]. Both tables hold 26 entries and must keep the
	/// same length and order, because NameOf and CodeOf translate by shared index.
	/// </summary>
	internal static readonly string[] classNames = new string[26]
	{
		StringTable2.Lookup(-2076939626), StringTable2.Lookup(-2076978406), StringTable2.Lookup(-2076978424), StringTable2.Lookup(-2076978427), StringTable2.Lookup(-2076978377), StringTable2.Lookup(-2076978399), StringTable2.Lookup(-2076978351), StringTable2.Lookup(-2076978310), StringTable2.Lookup(-2076978315), StringTable2.Lookup(-2076978336),
		StringTable2.Lookup(-2076978296), StringTable2.Lookup(-2076978253), StringTable2.Lookup(-2076978214), StringTable2.Lookup(-2076978228), StringTable2.Lookup(-2076978184), StringTable2.Lookup(-2076730922), StringTable2.Lookup(-2076978198), StringTable2.Lookup(-2076978208), StringTable2.Lookup(-2076978659), StringTable2.Lookup(-2076978682),
		StringTable2.Lookup(-2076978634), StringTable2.Lookup(-2076978653), StringTable2.Lookup(-2076978594), StringTable2.Lookup(-2076978613), StringTable2.Lookup(-2076978563), StringTable2.Lookup(-2076978582)
	};

	internal static readonly int[] classCodes = new int[26]
	{
		0, 8192, 8193, 8208, 8209, 8210, 8211, 8212, 8213, 8214,
		8215, 8216, 8217, 16519, 16481, 16475, 16466, 16457, 16416, 16417,
		16412, 16403, 16394, 16395, 16393, 24580
	};

	private static readonly char[] trimChars = new char[2] { ' ', '\t' };

	internal static bool IsSpaceClass(int code)
	{
		return 8192 == (code & 0xE000);
	}

	internal static bool IsIndentSpace(int code)
	{
		if (IsSpaceClass(code))
		{
			// A low byte of 16 or more is required: 8208 (0x2010) passes, 8193 (0x2001) does not.
			return (code & 0xFF) >= 16;
		}
		return false;
	}

	internal static bool IsClassMask(int code)
	{
		return 16384 == (code & 0xE000);
	}

	internal static bool IsLevel0(int code)
	{
		if (IsClassMask(code))
		{
			return (code & 0xE0) == 0;
		}
		return false;
	}

	internal static bool IsLevel4(int code)
	{
		if (IsClassMask(code))
		{
			// For example, 16519 (0x4087) keeps 0x80 here, so it passes this test.
			return (code & 0xE0) == 128;
		}
		return false;
	}

	internal static bool IsLevel3(int code)
	{
		if (IsClassMask(code))
		{
			return (code & 0xE0) == 96;
		}
		return false;
	}

	internal static bool IsLevel2(int code)
	{
		if (IsClassMask(code))
		{
			return (code & 0xE0) == 64;
		}
		return false;
	}

	internal static bool IsLevel1(int code)
	{
		if (IsClassMask(code))
		{
			return (code & 0xE0) == 32;
		}
		return false;
	}

	internal static bool IsBelowNormal(int code)
	{
		// 16417 ranks 0x21 & 0xF8 = 32, so 16412 (rank 24) is below it and 16416 (rank 32) is not.
		return ClassLevel(code) < ClassLevel(16417);
	}

	internal static bool IsAboveHigh(int code)
	{
		return ClassLevel(code) >= ClassLevel(16481);
	}

	internal static bool IsAtOrAboveNormal(int code)
	{
		return ClassLevel(code) >= ClassLevel(16417);
	}

	internal static bool IsAtOrAboveMid(int code)
	{
		return ClassLevel(code) >= ClassLevel(16457);
	}

	internal static bool IsAtOrAboveHigh(int code)
	{
		return ClassLevel(code) >= ClassLevel(16466);
	}

	internal static bool IsAtOrAboveTop(int code)
	{
		return ClassLevel(code) >= ClassLevel(16475);
	}

	internal static int ClassLevel(int code)
	{
		if (!IsClassMask(code))
		{
			return 0;
		}
		// Bits 0–2 are dropped, so 16393 (0x4009) and 16394 (0x400A) both rank 8 and compare as
		// equal.
		return code & 0xF8;
	}

	internal static bool IsKnownName(string name)
	{
		// Only the input is trimmed of spaces and tabs; table names are lowercased but compared
		// untrimmed. A null name throws NullReferenceException here.
		name = name.ToLower().Trim(trimChars);
		for (int i = 0; i < classNames.Length; i++)
		{
			if (classNames[i].ToLower() == name)
			{
				return true;
			}
		}
		return false;
	}

	internal static string NameOf(int code)
	{
		for (int i = 0; i < classCodes.Length; i++)
		{
			if (classCodes[i] == code)
			{
				return classNames[i];
			}
		}
		// A code missing from classCodes throws rather than returning null.
		throw new InvalidOperationException(StringTable2.Lookup(-2076978586));
	}

	internal static int CodeOf(string name)
	{
		name = name.ToLower().Trim(trimChars);
		for (int i = 0; i < classNames.Length; i++)
		{
			if (classNames[i].ToLower() == name)
			{
				return classCodes[i];
			}
		}
		// The message embeds the name after it has been lowercased and trimmed.
		throw new ArgumentException(StringTable2.Lookup(-2076978555) + name + StringTable2.Lookup(-2076978512));
	}
}
