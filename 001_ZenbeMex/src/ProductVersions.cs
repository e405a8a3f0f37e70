/*
 * Maps between version names and integer codes held in two index-aligned arrays, and classifies
 * codes by bit fields. Family tests mask 57344 (0xE000), kind tests mask 224 (0xE0), and GetLevel
 * keeps 248 (0xF8) of second-family codes. The level checks compare that value against levels
 * taken from fixed reference codes.
 */
using System;

internal static class ProductVersions
{
    /// <summary>
    /// Index-aligned with Codes: Names[i] belongs to Codes[i]. Both arrays hold 26 entries and must
    /// stay in step.
    /// </summary>
    internal static readonly string[] Names = new string[]
	{
		YFP.O(-745915127),
		YFP.O(-745695932),
		YFP.O(-745695946),
		YFP.O(-745695943),
		YFP.O(-745695953),
		YFP.O(-745695971),
		YFP.O(-745695987),
		YFP.O(-745694492),
		YFP.O(-745694487),
		YFP.O(-745694498),
		YFP.O(-745694538),
		YFP.O(-745694557),
		YFP.O(-745694588),
		YFP.O(-745694606),
		YFP.O(-745694618),
		YFP.O(-745943097),
		YFP.O(-745694636),
		YFP.O(-745694626),
		YFP.O(-745694655),
		YFP.O(-745694664),
		YFP.O(-745694680),
		YFP.O(-745694701),
		YFP.O(-745694720),
		YFP.O(-745694709),
		YFP.O(-745694239),
		YFP.O(-745694252)
	};

    internal static readonly int[] Codes = new int[]
	{
		0,
		8192,
		8193,
		8208,
		8209,
		8210,
		8211,
		8212,
		8213,
		8214,
		8215,
		8216,
		8217,
		16519,
		16481,
		16475,
		16466,
		16457,
		16416,
		16417,
		16412,
		16403,
		16394,
		16395,
		16393,
		24580
	};

    private static readonly char[] TrimChars = new char[]
    {
        ' ', '\t'
    };

    internal static bool IsFirstFamily(int code)
    {
        // For example, 8208 & 57344 = 8192 gives true, while 16417 masks to 16384 and gives false.
        return 8192 == (code & 57344);
    }

    internal static bool IsFirstFamilyExtended(int code)
    {
        // Also requires the low byte to be at least 16: 8208 passes, but 8193 (low byte 1) fails.
        return IsFirstFamily(code) && !((code & 255) < 16);
    }

    internal static bool IsSecondFamily(int code)
    {
        return (code & 57344) == 16384;
    }

    internal static bool IsSecondFamilyKind0(int code)
    {
        // The kind is bits 0xE0. For example, 16519 & 224 = 128 and 16417 & 224 = 32.
        return IsSecondFamily(code) && (code & 224) == 0;
    }

    internal static bool IsSecondFamilyKind128(int code)
    {
        return IsSecondFamily(code) && (code & 224) == 128;
    }

    internal static bool IsSecondFamilyKind96(int code)
    {
        return IsSecondFamily(code) && (code & 224) == 96;
    }

    internal static bool IsSecondFamilyKind64(int code)
    {
        return IsSecondFamily(code) && (code & 224) == 64;
    }

    internal static bool IsSecondFamilyKind32(int code)
    {
        return IsSecondFamily(code) && (code & 224) == 32;
    }

    internal static bool IsBeforeBaseLevel(int code)
    {
        // The reference level is GetLevel(16417), which is 33 & 248 = 32. Code 0 and every
        // non-second-family code have level 0, so they count as before it.
        return GetLevel(code) < GetLevel(16417);
    }

    internal static bool IsAtLeastLevel96(int code)
    {
        return GetLevel(code) >= GetLevel(16481);
    }

    internal static bool IsAtLeastBaseLevel(int code)
    {
        return GetLevel(code) >= GetLevel(16417);
    }

    internal static bool IsAtLeastLevel72(int code)
    {
        return GetLevel(code) >= GetLevel(16457);
    }

    internal static bool IsAtLeastLevel80(int code)
    {
        return GetLevel(code) >= GetLevel(16466);
    }

    internal static bool IsAtLeastLevel88(int code)
    {
        return GetLevel(code) >= GetLevel(16475);
    }

    internal static int GetLevel(int code)
    {
        if (!IsSecondFamily(code))
        {
            return 0;
        }

        // For example, 16466 = 16384 + 82 and 82 & 248 = 80. 24580 is not second-family, so it
        // gives 0.
        return code & 248;
    }

    internal static bool IsKnownName(string name)
    {
        // The input is lower-cased with the current culture and trimmed of spaces and tabs only;
        // Names entries are lower-cased but not trimmed. A null name throws
        // NullReferenceException.
        name = name.ToLower().Trim(TrimChars);

        for (int i = 0; i < Names.Length; i++)
        {
            if (Names[i].ToLower() == name)
            {
                return true;
            }
        }

        return false;
    }

    internal static string GetName(int code)
    {
        for (int i = 0; i < Codes.Length; i++)
        {
            if (Codes[i] == code)
            {
                return Names[i];
            }
        }

        // A code missing from Codes throws instead of returning a default.
        throw new InvalidOperationException(YFP.O(-745694248));
    }

    internal static int GetCode(string name)
    {
        name = name.ToLower().Trim(TrimChars);

        for (int i = 0; i < Names.Length; i++)
        {
            if (Names[i].ToLower() == name)
            {
                return Codes[i];
            }
        }

        // The exception message contains the lower-cased, trimmed name rather than the caller's
        // original text.
        throw new ArgumentException(YFP.O(-745694279) + name + YFP.O(-745694290));
    }
}
