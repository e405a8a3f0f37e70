/*
 * Packs a two-part ChunkKey into a 16-bit code of high and low byte, and unpacks it again. It maps
 * codes to a data length, a display name and an alternate id. Fixed switch tables cover the listed
 * codes, and range checks classify codes as format, token or structural.
 */
using System;

internal abstract class ShortPacking
{
    protected ShortPacking()
    {
    }

    public static int GetCode(ChunkKey key)
    {
        if (key == null)
        {
            throw new ArgumentNullException();
        }
        return ShortPacking.Combine(key.Major(), key.Minor());
    }

    /// <summary>
    /// Only the low 8 bits of each part survive: Combine(8, 4) is 0x0804 = 2052, and Combine(264,
    /// 4) gives the same code.
    /// </summary>
    public static int Combine(short high, short low)
    {
        return (int)((high & byte.MaxValue) << 8 | (short)((ushort)low & 255));
    }

    public static int GetDataLength(int code)
    {
        switch (code)
        {
        case 1800:
            return 7;
        case 2052:
        case 2057:
        case 2074:
            return 4;
        case 2053:
        case 2058:
        case 2075:
            return 5;
        case 2054:
        case 2059:
        case 2076:
            return 6;
        case 2055:
        case 2056:
        case 2308:
        case 2309:
        case 2310:
            // These listed codes have no fixed data length and report -1.
            return -1;
        // Unlisted codes take their length from the high byte: -1 when it is 8 or NumberFormatter2
        // rejects it, otherwise FormatSizes.GetSize. Code 515 (0x0203) therefore asks FormatSizes
        // about high byte 2 if that format is valid.
        default:
        {
            short highByte = ShortPacking.GetHighByte(code);
            if (8 == highByte || !NumberFormatter2.IsValidFormat((int)highByte))
            {
                return -1;
            }
            return FormatSizes.GetSize((int)highByte);
        }
        }
    }

    public static int GetDataLengthOf(ChunkKey key)
    {
        return ShortPacking.GetDataLength(ShortPacking.GetCode(key));
    }

    public static string GetName(int code)
    {
        switch (code)
        {
        case 513:
            return StringTable.Get(1246213750);
        case 515:
            return StringTable.Get(1246213721);
        case 1025:
            return StringTable.Get(1246213704);
        case 1027:
            return StringTable.Get(1246213635);
        case 1281:
            return StringTable.Get(1246213681);
        case 1283:
            return StringTable.Get(1246213614);
        case 1537:
            return StringTable.Get(1246213658);
        case 1539:
            return StringTable.Get(1246213577);
        case 1800:
            return StringTable.Get(1246213556);
        case 2052:
            return StringTable.Get(1246214143);
        case 2053:
            return StringTable.Get(1246214117);
        case 2054:
            return StringTable.Get(1246214083);
        case 2055:
            return StringTable.Get(1246214057);
        case 2056:
            return StringTable.Get(1246214043);
        case 2057:
            return StringTable.Get(1246214039);
        case 2058:
            return StringTable.Get(1246214014);
        case 2059:
            return StringTable.Get(1246213989);
        case 2074:
            return StringTable.Get(1246213964);
        case 2075:
            return StringTable.Get(1246213924);
        case 2076:
            return StringTable.Get(1246213884);
        case 2308:
            return StringTable.Get(1246213531);
        case 2309:
            return StringTable.Get(1246213519);
        case 2310:
            return StringTable.Get(1246213491);
        default:
            // Any unlisted code gets one shared fallback name.
            return StringTable.Get(1247414067);
        }
    }

    public static int GetAlternateId(int code)
    {
        switch (code)
        {
        case 1027:
            return 23;
        case 1283:
            return 24;
        case 1539:
            return 25;
        case 1800:
            return 41;
        case 2074:
            return 31;
        case 2075:
            return 32;
        case 2076:
            return 33;
        default:
            return -1;
        }
    }

    public static short GetHighByte(int code)
    {
        // Inverse of Combine for codes 0–65535: GetHighByte(2052) is 8 and GetLowByte(2052) is 4.
        return (short)(code >> 8 & 255);
    }

    public static short GetLowByte(int code)
    {
        return (short)(code & 255);
    }

    public static ChunkKey ToPair(int code)
    {
        return ChunkKey.Make(ShortPacking.GetHighByte(code), ShortPacking.GetLowByte(code));
    }

    public static string Describe(int code)
    {
        // The code appears in uppercase hexadecimal between two table strings, so 2052 contributes
        // "804".
        return ShortPacking.GetName(code) + StringTable.Get(1246213479) + Convert.ToString(code, 16).ToUpperInvariant() + StringTable.Get(1247083896);
    }

    public static bool IsSpecialRange(int code)
    {
        // True only for codes 130048 through 130559, that is 254 × 512 up to 255 × 512 − 1.
        return code >> 9 == 254;
    }

    public static bool IsFormatCode(int code)
    {
        // Besides 2074–2076, any code whose low byte is 3 counts, such as 515 (0x0203) or 1027
        // (0x0403).
        return (code >= 2074 && code <= 2076) || 3 == ShortPacking.GetLowByte(code);
    }

    public static bool IsTokenCode(int code)
    {
        return code >= 2308 && code <= 2310;
    }

    public static bool IsStructural(int code)
    {
        // 2055 and 2056 lie between the two ranges and are excluded.
        return (code >= 2052 && code <= 2054) || (code >= 2057 && code <= 2059);
    }

    /// <summary>
    /// The three token codes 2308–2310 are exactly the range IsTokenCode accepts.
    /// </summary>
    public static readonly int OpenTokenCode = 2308;

    public static readonly int SeparatorTokenCode = 2309;

    public static readonly int CloseTokenCode = 2310;
}
