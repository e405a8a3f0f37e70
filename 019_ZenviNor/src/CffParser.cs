/*
 * Reads dictionaries, lists of string ids and a code-to-glyph table from a byte buffer through one
 * shared ByteBufferReader2. ReadTopDict and ReadPrivateDict run ReadDict, which maps numeric
 * operators to their operands, and then MapDict, which renames entries through a DictEntry table,
 * fills in defaults and resolves string ids through GetSidString. Each public method seeks to its
 * own offset first, so the methods can be called in any order, but each one moves the reader's
 * position.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed class CffParser
{
    /// <summary>
    /// d is the start position and dictOffset is the byte length. ReadPrivateDict differs only in
    /// using DictEntry.coso() instead of DictEntry.cosn().
    /// </summary>
    public static Dictionary<string, object[]> ReadTopDict(
        ByteBufferReader2 bytesReader,
        uint d,
        uint dictOffset,
        object[] stringTable)
    {
        return MapDict(ReadDict(bytesReader, d, dictOffset), DictEntry.cosn(), stringTable);
    }

    public static Dictionary<string, object[]> ReadPrivateDict(
        ByteBufferReader2 bytesReader,
        uint d,
        uint dictOffset,
        object[] stringTable)
    {
        return MapDict(ReadDict(bytesReader, d, dictOffset), DictEntry.coso(), stringTable);
    }

    /// <summary>
    /// Builds a list of names in which entry 0 is a fixed resource string and the rest come from
    /// string ids read at offset and resolved by GetSidString. Format 0 stores one 16-bit id per
    /// name. Formats 1 and 2 store ranges made of a first id and an extra count (one byte or two
    /// bytes), and each range yields extra + 1 consecutive ids. Any other format byte throws.
    /// </summary>
    public static string[] ReadStrings(
        ByteBufferReader2 bytesReader,
        uint offset,
        uint count,
        object[] _stringTable)
    {
        bytesReader.SetPosition(offset);
        List<string> ret = new List<string> { ResourceStrings2.GetString(-923455290) };
        count--;

        byte format = bytesReader.ReadByte(null);

        if (format == 0)
        {
            for (int i = 0; i < count; i++)
            {
                var glyphId = bytesReader.ReadUInt16(null);

                ret.Add(GetSidString(_stringTable, glyphId));
            }
        }
        else if (format == 1)
        {
            // The loop checks only between ranges and stops once ret holds count + 1 entries or
            // more. Example: count 5 becomes 4, and range (400, 2) adds ids 400 to 402 for 4
            // entries. Since 4 <= 4, range (10, 0) is read and adds id 10, and 5 entries end the
            // loop.
            while (ret.Count <= count)
            {
                var glyphId = bytesReader.ReadUInt16(null);

                var range = bytesReader.ReadByte(null);
                for (int i = 0; i <= range; i++)
                {
                    ret.Add(GetSidString(_stringTable, glyphId));
                    glyphId++;
                }
            }
        }
        else if (format == 2)
        {
            while (ret.Count <= count)
            {
                var glyphId = bytesReader.ReadUInt16(null);

                var range = bytesReader.ReadUInt16(null);
                for (int i = 0; i <= range; i++)
                {
                    ret.Add(GetSidString(_stringTable, glyphId));
                    glyphId++;
                }
            }
        }
        else
        {
            throw new System.Exception(ResourceStrings2.GetString(-923527166) + format);
        }

        return ret.ToArray();
    }

    /// <summary>
    /// Builds a 255-slot table from character code to glyph number as decimal text. Slots that no
    /// record touches stay null, and code 255 is skipped. Format 0 lists codes, and the code at
    /// list position i gets i + 1. Format 1 lists (first code, extra count) ranges. Any other
    /// format byte throws.
    /// </summary>
    public static string[] ReadGlyphNames(ByteBufferReader2 bytesReader, uint offset)
    {
        bytesReader.SetPosition(offset);
        string[] ret = new string[255];

        byte format = bytesReader.ReadByte(null);

        byte index;
        byte nLeft;
        if (format == 0)
        {
            var nCodes = bytesReader.ReadByte(null);
            for (index = 0; index < nCodes; index++)
            {
                var code = bytesReader.ReadByte(null);
                if (code < ret.Length)
                {
                    ret[code] = (index + 1).ToString();
                }
            }
        }
        else if (format == 1)
        {
            var nRanges = bytesReader.ReadByte(null);
            // Glyph numbers continue across ranges. For example, ranges (65, 2) and then (97, 0)
            // give slots 65, 66, 67 and 97 the values 1, 2, 3 and 4.
            byte code = 1;
            for (nLeft = 0; nLeft < nRanges; nLeft++)
            {
                var first = bytesReader.ReadByte(null);
                var nLeft2 = bytesReader.ReadByte(null);
                for (index = first; index <= first + nLeft2 && index < ret.Length; index++)
                {
                    ret[index] = code.ToString();
                    code++;
                }
            }
        }
        else
        {
            throw new System.Exception(ResourceStrings2.GetString(-923526684) + format);
        }

        return ret;
    }

    /// <summary>
    /// Reads from position d up to d + dictOffset and returns each operator with the operands read
    /// before it. Keys are boxed uint values, so only a uint lookup key matches them. Operands
    /// after the last operator are dropped.
    /// </summary>
    private static Dictionary<object, object[]> ReadDict(ByteBufferReader2 bytesReader, uint d, uint dictOffset)
    {
        bytesReader.SetPosition(d);

        var dictMap = new Dictionary<object, object[]>();
        var operandsList = new List<object>();
        var end = bytesReader.GetPosition() + dictOffset;
        while (bytesReader.GetPosition() < end)
        {
            uint b0 = bytesReader.ReadByte(null);
            // Bytes 0 to 21 are operators and anything else is an operand. Byte 12 escapes to a
            // two-byte operator stored as 1200 plus the next byte. A repeated operator keeps its
            // first operands, and the repeat's operands are discarded.
            if (b0 <= 21)
            {
                if (b0 == 12)
                {
                    b0 = (uint)(1200 + bytesReader.ReadByte(null));
                }

                if (!dictMap.ContainsKey(b0))
                {
                    dictMap.Add(b0, operandsList.ToArray());
                }
                operandsList.Clear();
            }
            else
            {
                operandsList.Add(ReadOperand(bytesReader, b0));
            }
        }

        return dictMap;
    }

    /// <summary>
    /// For each DictEntry, takes the operands stored under its cosh() key. If the key is absent, it
    /// uses cosl() in a one-element array, or null when cosl() is null. When cosj() equals a
    /// certain resource string, the first operand is resolved as a string id, and a missing value
    /// becomes an array holding null. Results are keyed by cosf(), and a repeated cosf() makes
    /// Dictionary.Add throw.
    /// </summary>
    private static Dictionary<string, object[]> MapDict(Dictionary<object, object[]> dict, DictEntry[] getters, object[] stringTable)
    {
        var rs = new Dictionary<string, object[]>();

        {
            var i = 0;
            int il = getters.Length;
            for (; i < il; i++)
            {
                var p = getters[i];

                object[] vout;
                if (!dict.TryGetValue(p.cosh(), out vout))
                {
                    vout = p.cosl() != null ? new object[] { p.cosl() } : null;
                }

                if (p.cosj() == ResourceStrings2.GetString(-923531391))
                {
                    string str = null;
                    if (vout != null)
                    {
                        str = GetSidString(stringTable, (int)vout[0]);
                    }

                    vout = new object[] { str };
                }

                rs.Add(p.cosf(), vout);
            }
        }

        return rs;
    }

    private static object ReadOperand(ByteBufferReader2 bytesReader, uint b0)
    {
        if (b0 == 28)
        {
            byte b1 = bytesReader.ReadByte(null);
            uint b2 = bytesReader.ReadByte(null);

            // Reads a big-endian signed 16-bit number. Casting through short sign-extends, so
            // 0xFFFF gives -1.
            return (int)(short)((b1 << 8) | b2);
        }

        if (b0 == 29)
        {
            byte b1 = bytesReader.ReadByte(null);
            uint b2 = bytesReader.ReadByte(null);
            uint b3 = bytesReader.ReadByte(null);
            uint b4 = bytesReader.ReadByte(null);

            return (int)((b1 << 24) | (b2 << 16) | (b3 << 8) | b4);
        }

        if (b0 == 30)
        {
            return ReadReal(bytesReader);
        }

        if (b0 >= 32 && b0 <= 246)
        {
            return (int)(b0 - 139);
        }

        if (b0 >= 247 && b0 <= 250)
        {
            uint b1 = bytesReader.ReadByte(null);
            return (int)((b0 - 247) * 256 + b1 + 108);
        }

        // Example: 251 00 gives -108 and 254 FF gives -3*256 - 255 - 108 = -1131, while the
        // positive case gives 247 00 = 108 and 250 FF = 1131. Negating the uint difference
        // promotes it to long, so the value goes negative instead of wrapping.
        if (b0 >= 251 && b0 <= 254)
        {
            uint b1 = bytesReader.ReadByte(null);
            return (int)(-(b0 - 251) * 256 - b1 - 108);
        }

        // From ReadDict, only bytes 22 to 27, 31 and 255 can reach this throw, because ReadDict
        // handles bytes 0 to 21 as operators.
        throw new System.Exception(ResourceStrings2.GetString(-923526715) + b0 + ResourceStrings2.GetString(-923526701) + bytesReader.GetPosition());
    }

    /// <summary>
    /// Each byte gives two nibbles, high nibble first, and each nibble appends lookup[n] until a
    /// nibble of 15 ends the number. For example, 0x1F appends lookup[1] and stops. Index 13 is
    /// null and appends nothing. The text is parsed with the invariant culture, and double.Parse
    /// throws FormatException if the text does not parse.
    /// </summary>
    private static double ReadReal(ByteBufferReader2 bytesReader)
    {
        string str = string.Empty;
        const byte pos = 15;
        string[] lookup = { ResourceStrings2.GetString(-923332216), ResourceStrings2.GetString(-923326934), ResourceStrings2.GetString(-923329917), ResourceStrings2.GetString(-923347831), ResourceStrings2.GetString(-923347823), ResourceStrings2.GetString(-923417757), ResourceStrings2.GetString(-923526696), ResourceStrings2.GetString(-923396234), ResourceStrings2.GetString(-923526752), ResourceStrings2.GetString(-923526744), ResourceStrings2.GetString(-923333581), ResourceStrings2.GetString(-923320014), ResourceStrings2.GetString(-923320028), null, ResourceStrings2.GetString(-923331280) };

        while (true)
        {
            byte b = bytesReader.ReadByte(null);
            var n1 = b >> 4;
            var n2 = b & 15;

            if (n1 == pos)
            {
                break;
            }

            str += lookup[n1];

            if (n2 == pos)
            {
                break;
            }

            str += lookup[n2];
        }

        return double.Parse(str, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Ids 0 to 390 index StringTable2.GetStrings(). Higher ids index the caller's table at sid -
    /// 391, so id 391 gives element 0. Negative ids and ids past the caller's table give an empty
    /// string.
    /// </summary>
    private static string GetSidString(object[] _stringTable, int sid)
    {
        var s = string.Empty;
        if (sid <= 390)
        {
            if (sid >= 0)
            {
                s = StringTable2.GetStrings()[sid];
            }
        }
        else if (sid - 391 < _stringTable.Length)
        {
            s = (string)_stringTable[sid - 391];
        }

        return s;
    }
}
