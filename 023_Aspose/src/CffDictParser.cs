/*
 * Parses parts of a Compact Font Format (CFF) font from a ByteStreamReader2: Top and Private
 * DICTs, the charset that names each glyph, and the encoding table. The DICT readers work in two
 * passes. ReadDictEntries turns raw bytes into operator keys with operand arrays, decoding numbers
 * through ReadOperand and ReadRealNumber. MapFields then matches those keys against a
 * FieldDefinition list, filling defaults and turning string ids into text. Every public reader
 * first moves the shared reader to the given offset, so callers pass absolute positions, and
 * string ids are resolved by GetStringById against StringTable.GetStrings or the caller's strings
 * array.
 */
using System;
using System.Collections.Generic;
internal sealed class CffDictParser
{
    public CffDictParser() { }

    public static Dictionary<string, object[]> ReadTopDict(ByteStreamReader2 reader, uint offset, uint size, object[] strings)
    {
        // Top DICT fields come from FieldDefinition.jwf; the private variant below differs only in
        // using FieldDefinition.jwg.
        return CffDictParser.MapFields(CffDictParser.ReadDictEntries(reader, offset, size), FieldDefinition.jwf(), strings);
    }

    public static Dictionary<string, object[]> ReadPrivateDict(ByteStreamReader2 reader, uint offset, uint size, object[] strings)
    {
        return CffDictParser.MapFields(CffDictParser.ReadDictEntries(reader, offset, size), FieldDefinition.jwg(), strings);
    }

    public static string[] ReadGlyphNames(ByteStreamReader2 reader, uint offset, uint glyphCount, object[] strings)
    {
        reader.Position(offset);
        List<string> list = new List<string>();
        // Glyph 0 is .notdef and has no entry in the charset, so it is added first and the number
        // of names left to read drops by one.
        list.Add(".notdef");
        if (glyphCount == 0)
        {
            return list.ToArray();
        }
        glyphCount -= 1;
        var b = reader.ReadByte(null);
        // Format 0 holds one 16-bit string id for each remaining glyph, in glyph order.
        if (b == 0)
        {
            for (int i = 0; i < glyphCount; i++)
            {
                ushort sid = reader.ReadUInt16(null);
                list.Add(CffDictParser.GetStringById(strings, sid));
            }
        }
        else if (b == 1)
        {
            // Each range is a first string id plus a count of further ids, so it names nLeft + 1
            // glyphs with consecutive ids; for example first 400 with nLeft 2 adds the strings for
            // ids 400, 401 and 402, and ranges are read until the list holds at least the original
            // glyphCount names.
            while (list.Count <= glyphCount)
            {
                ushort first = reader.ReadUInt16(null);
                var nLeft = reader.ReadByte(null);
                for (int i = 0; i <= nLeft; i++)
                {
                    list.Add(CffDictParser.GetStringById(strings, first));
                    first++;
                }
            }
        }
        else if (b == 2)
        {
            // Same as format 1 except that nLeft is 16 bits wide, so one range can cover more than
            // 256 glyphs.
            while (list.Count <= glyphCount)
            {
                ushort first = reader.ReadUInt16(null);
                var nLeft = reader.ReadUInt16(null);
                for (int i = 0; i <= nLeft; i++)
                {
                    list.Add(CffDictParser.GetStringById(strings, first));
                    first++;
                }
            }
        }
        else
        {
            throw new Exception("Unknown charsets table format " + b.ToString());
        }
        return list.ToArray();
    }

    public static string[] ReadEncodingNames(ByteStreamReader2 reader, uint offset)
    {
        reader.Position(offset);
        var format = reader.ReadByte(null);

        // The array is indexed by the byte read from the table and holds the decimal text of a
        // code counted from 1; slots never written stay null.
        var encodings = new string[255];

        if (format == 0)
        {
            var codeCount = reader.ReadByte(null);
            for (byte code = 0; code < codeCount; ++code)
            {
                var sid = reader.ReadByte(null);
                // Bytes at or above the array length, which here means only 255, are skipped
                // rather than raising an index error.
                if (sid < encodings.Length)
                {
                    encodings[sid] = (code + 1).ToString();
                }
            }
        }
        else if (format == 1)
        {
            var rangeCount = reader.ReadByte(null);
            byte code = 1;

            for (byte i = 0; i < rangeCount; ++i)
            {
                var first = reader.ReadByte(null);
                var nLeft = reader.ReadByte(null);

                // Each range covers first through first + nLeft, and code keeps counting across
                // ranges, so ranges (10, 1) and (20, 0) give slots 10, 11 and 20 the texts 1, 2
                // and 3.
                for (int r = first; r <= first + nLeft && r < encodings.Length; ++r)
                {
                    encodings[r] = code.ToString();
                    ++code;
                }
            }
        }
        else
        {
            throw new Exception("Unknown Encodings Table Format: " + format.ToString());
        }
        return encodings;
    }

    private static Dictionary<object, object[]> ReadDictEntries(ByteStreamReader2 reader, uint offset, uint size)
    {
        reader.Position(offset);
        uint op = 0;
        Dictionary<object, object[]> dictionary = new Dictionary<object, object[]>();
        List<object> list = new List<object>();
        // The end is computed after seeking, so size is the DICT's byte length counted from
        // offset.
        uint num = reader.Position() + size;
        while (reader.Position() < num)
        {
            op = reader.ReadByte(null);
            // Bytes 0 through 21 are operators and any other byte starts an operand; operands
            // collect in list until the operator that owns them arrives.
            if (op <= 21U)
            {
                if (op == 12U)
                {
                    // Operator 12 is an escape: the next byte picks a two-byte operator, stored as
                    // 1200 plus that byte, so 12 followed by 7 becomes key 1207.
                    op = (uint)(1200 + reader.ReadByte(null));
                }
                // When an operator repeats, the first value is kept and the repeat's operands are
                // discarded.
                if (!dictionary.ContainsKey(op))
                {
                    dictionary.Add(op, list.ToArray());
                }
                list.Clear();
            }
            else
            {
                list.Add(ReadOperand(reader, op));
            }
        }
        return dictionary;
    }

    private static Dictionary<string, object[]> MapFields(Dictionary<object, object[]> entries, FieldDefinition[] fields, object[] strings)
    {
        Dictionary<string, object[]> dictionary = new Dictionary<string, object[]>();
        foreach (FieldDefinition u in fields)
        {
            object[] array = null;
            // Keys are boxed uint values, so the lookup succeeds only when u.jwd() returns an
            // equal boxed uint; when the key is absent, u.jwe() supplies a one-element default, or
            // the field is left null.
            if (!entries.TryGetValue(u.jwd(), out array))
            {
                array = ((u.jwe() != null) ? new object[]
                {
                        u.jwe()
                } : null);
            }
            // For SID fields the first operand, which must be a boxed int, is replaced by its
            // string; a field with neither a value nor a default still ends up as a one-element
            // array holding null.
            if (u.v() == "SID")
            {
                string a = null;
                if (array != null)
                {
                    a = CffDictParser.GetStringById(strings, (int)array[0]);
                }
                array = new object[]
                {
                        a
                };
            }
            // Add throws if two definitions share the same d() name.
            dictionary.Add(u.d(), array);
        }
        return dictionary;
    }

    private static object ReadOperand(ByteStreamReader2 reader, uint v)
    {
        if (v == 28U)
        {
            uint num = reader.ReadByte(null);
            uint num2 = reader.ReadByte(null);
            // Byte 28 is followed by a signed 16-bit big-endian value, so 0xFF 0xFF gives -1.
            return (int)(short)((int)num << 8 | (int)num2);
        }
        else if (v == 29U)
        {
            uint num = reader.ReadByte(null);
            uint num2 = reader.ReadByte(null);
            uint num3 = reader.ReadByte(null);
            uint num4 = reader.ReadByte(null);
            // Byte 29 is followed by a signed 32-bit big-endian value.
            return (int)num << 24 | (int)num2 << 16 | (int)num3 << 8 | (int)num4;
        }
        else if (v == 30U)
        {
            return CffDictParser.ReadRealNumber(reader);
        }
        else if (v >= 32U && v <= 246U)
        {
            // One-byte form: 139 gives 0, 32 gives -107 and 246 gives 107.
            return (int)v - 139;
        }
        else if (v >= 247U && v <= 250U)
        {
            uint num = reader.ReadByte(null);
            // Two-byte positive form: 247 followed by 0 gives 108, and 250 followed by 255 gives
            // 3*256+255+108 = 1131.
            return ((int)v - 247) * 256 + (int)num + 108;
        }
        else if (v >= 251U && v <= 254U)
        {
            uint num = reader.ReadByte(null);
            // Negative mirror of the form above: 251 followed by 0 gives -108, and 254 followed by
            // 255 gives -1131.
            return -((int)v - 251) * 256 - (int)num - 108;
        }
        // The remaining bytes, 22 to 27, 31 and 255, are not operands and stop the parse.
        throw new Exception(string.Concat(new string[]
        {
                "Invalid b0 ",
                v.ToString(),
                ": at ",
                reader.Position().ToString()
            }));
    }

    private static double ReadRealNumber(ByteStreamReader2 reader)
    {
        var ret = string.Empty;

        // Maps each 4-bit code of a packed real number to its text; 13 maps to null, which adds
        // nothing when concatenated.
        var _valueToSymbol = new Dictionary<int, string>
        {
            {0, "0"},
            {1, "1"},
            {2, "2"},
            {3, "3"},
            {4, "4"},
            {5, "5"},
            {6, "6"},
            {7, "7"},
            {8, "8"},
            {9, "9"},
            {10, "."},
            {11, "E"},
            {12, "E-"},
            //-- NB: 13 is reserved
            {13, null},
            {14, "-"}
        };

        var eof = false;
        while (!eof)
        {
            var data = reader.ReadByte(null);
            // The high nibble is read before the low one, and 15 ends the number in either
            // position; bytes 0x2A 0x5F give 2, . and 5, which parse as 2.5, and bytes 0x1C 0x3F
            // give 1E-3, which is 0.001.
            var nibble = (data >> 4) & 0x0F;
            if (nibble == 15) { break; }
            ret += _valueToSymbol[nibble];
            nibble = data & 0x0F;
            if (nibble == 15) { break; }
            ret += _valueToSymbol[nibble];
        }
        // The invariant culture keeps . as the decimal point whatever the thread culture is.
        return double.Parse(ret, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static string GetStringById(object[] strings, int id)
    {
        var ret = string.Empty;
        if (id < 0)
        {
            throw new Exception("Invalid string id " + id.ToString());
        }
        // Ids 0 through 390 index StringTable.GetStrings(); higher ids index strings from 391 on,
        // so id 391 is strings[0].
        if (id <= 390)
        {
            var standard = StringTable.GetStrings();
            if (id >= standard.Length)
            {
                throw new Exception("Invalid string id " + id.ToString());
            }
            ret = standard[id];
        }
        else
        {
            if (strings == null || id - 391 >= strings.Length)
            {
                throw new Exception("Invalid string id " + id.ToString());
            }
            // The cast requires each entry of strings to be a string or null.
            ret = (string)strings[id - 391];
        }
        return ret;
    }
}
