using System;
using System.Collections.Generic;

internal sealed class EnumNameTable
{
    /// <summary>
    /// Names and Values are read as parallel tables, so the name at position i pairs with the value
    /// at position i in every lookup below.
    /// </summary>
    protected static readonly string[] Names = { "q", "qo", "qep", "qt", "uux", "tux", "utx", "tvx", "uub", "tub", "utb", "tvb", "uuc", "tuc", "utc", "tvc", "s", "i", "ad", "ax", "sdbp", "sdtp", "sxbp", "sxtp", "tdbp", "tdtp", "txbp", "txtp", "tubp", "tutp", "uxbp", "uxtp", "uubp", "uutp", "uvbp", "uvtp", "e", "ul", "eo", "eq", "je", "jf", "xe", "ie", "xd", "oe", "ef", "ed" };

    protected static readonly int[] Values = { 16385, 16386, 16387, 16388, 16390, 16391, 16393, 16394, 16396, 16397, 16399, 16400, 16402, 16403, 16405, 16406, 8193, 8194, 20481, 24577, 28929, 29185, 36097, 36353, 37889, 38145, 38657, 38913, 40705, 40961, 41217, 41473, 41985, 42241, 42497, 42753, 43009, 43265, 12289, 16481, 12417, 12418, 12673, 12674, 14337, 12738, 14273, 12642, 12359, 12358 };

    private static readonly char[] TrimChars = { '(', ')' };

    /// <summary>
    /// Returns the shared static array itself, not a copy, so any change a caller makes is seen by
    /// every later lookup.
    /// </summary>
    public static string[] GetNames()
    {
        return EnumNameTable.Names;
    }

    public static int[] GetValues()
    {
        return EnumNameTable.Values;
    }

    /// <summary>
    /// Masks the top three bits of the low 16 (0xE000). For example, 8193 is 0x2001, and 0x2001
    /// &amp; 0xE000 gives 0x2000, so it matches.
    /// </summary>
    public static bool IsTagPattern20(int value)
    {
        return (value & 57344) == 8192;
    }

    public static bool IsLongTag(int value)
    {
        if (!EnumNameTable.IsTagPattern20(value))
        {
            return false;
        }

        // The low byte must be at least 16. For 8193 the low byte is 1, so it is not a long tag
        // even though the pattern matches.
        return (value & 255) >= 16;
    }

    public static bool IsTagPattern40(int value)
    {
        return (value & 57344) == 16384;
    }

    public static bool IsTag0Prefix(int value)
    {
        if (!EnumNameTable.IsTagPattern40(value))
        {
            return false;
        }

        // Each IsTag…Prefix check first requires the 0x4000 pattern and then tests bits 5 to 7
        // (mask 0xE0). For example, 16385 (0x4001) gives 0, so only IsTag0Prefix is true for it.
        return (value & 224) == 0;
    }

    public static bool IsTag80Prefix(int value)
    {
        if (!EnumNameTable.IsTagPattern40(value))
        {
            return false;
        }

        return (value & 224) == 128;
    }

    public static bool IsTag60Prefix(int value)
    {
        if (!EnumNameTable.IsTagPattern40(value))
        {
            return false;
        }

        return (value & 224) == 96;
    }

    public static bool IsTag40Prefix(int value)
    {
        if (!EnumNameTable.IsTagPattern40(value))
        {
            return false;
        }

        return (value & 224) == 64;
    }

    public static bool IsTag20Prefix(int value)
    {
        if (!EnumNameTable.IsTagPattern40(value))
        {
            return false;
        }

        return (value & 224) == 32;
    }

    public static bool IsBelowMin(int value)
    {
        // Bounds are compared after masking. 16417 is 0x4021 and yields 32. Any value outside the
        // 0x4000 pattern yields 0, so it always counts as below the minimum.
        return EnumNameTable.ExtractFieldBits(value) < EnumNameTable.ExtractFieldBits(16417);
    }

    public static bool IsAtLeastRangeStart(int value)
    {
        // For the same reason, 16481 (0x4061) becomes 96. The other bounds become 72 for 16457, 80
        // for 16466 and 88 for 16475.
        return EnumNameTable.ExtractFieldBits(value) >= EnumNameTable.ExtractFieldBits(16481);
    }

    public static bool IsAtLeastLowerBound(int value)
    {
        return EnumNameTable.ExtractFieldBits(value) >= EnumNameTable.ExtractFieldBits(16417);
    }

    public static bool IsAtLeastRange16457(int value)
    {
        return EnumNameTable.ExtractFieldBits(value) >= EnumNameTable.ExtractFieldBits(16457);
    }

    public static bool IsAtLeastRange16466(int value)
    {
        return EnumNameTable.ExtractFieldBits(value) >= EnumNameTable.ExtractFieldBits(16466);
    }

    public static bool IsAtLeastRange16475(int value)
    {
        return EnumNameTable.ExtractFieldBits(value) >= EnumNameTable.ExtractFieldBits(16475);
    }

    public static int ExtractFieldBits(int value)
    {
        if (!EnumNameTable.IsTagPattern40(value))
        {
            return 0;
        }

        // Keeps bits 3 to 7 and drops the low three bits, so for example 0x4021 and 0x4027 both
        // give 32.
        return value & 248;
    }

    public static bool IsDefinedName(string name)
    {
        // Matching ignores case, and parentheses are stripped only from the ends, so "(QO)"
        // matches "qo". A null name throws before the loop starts.
        name = name.ToLower().Trim(EnumNameTable.TrimChars);
        for (int index = 0; index < EnumNameTable.GetNames().Length; index++)
        {
            if (EnumNameTable.GetNames()[index].ToLower() == name)
            {
                return true;
            }
        }

        return false;
    }

    public static string GetNameForValue(int value)
    {
        for (int index = 0; index < EnumNameTable.GetValues().Length; index++)
        {
            if (EnumNameTable.GetValues()[index] == value)
            {
                return EnumNameTable.GetNames()[index];
            }
        }

        // The search is linear and returns the first index whose value equals the input. An
        // unmatched value throws instead of returning null.
        throw new InvalidOperationException(ResourceStrings2.GetString(-923708202));
    }

    public static int GetValueForName(string name)
    {
        name = name.ToLower().Trim(EnumNameTable.TrimChars);
        for (int index = 0; index < EnumNameTable.GetNames().Length; index++)
        {
            if (EnumNameTable.GetNames()[index].ToLower() == name)
            {
                return EnumNameTable.GetValues()[index];
            }
        }

        // The error message includes the already normalized name, lowercased and with its
        // parentheses trimmed.
        throw new ArgumentException(ResourceStrings2.GetString(-923708235) + name + ResourceStrings2.GetString(-923708232));
    }
}

internal abstract class ElementBase
{
    /// <summary>
    /// Holds the stream position the element was loaded from, truncated to uint.
    /// </summary>
    protected uint id;

    protected ushort kind;

    protected AttributeFlags header;

    protected ushort length;

    protected List<HandleBase2> children = new List<HandleBase2>();

    protected ElementBase()
    {
    }

    public uint GetId()
    {
        return this.id;
    }

    public ushort GetKind()
    {
        return this.kind;
    }

    public AttributeFlags GetHeader()
    {
        return this.header;
    }

    public ushort GetLength()
    {
        return this.length;
    }

    /// <summary>
    /// Returns the live list, so callers can add or remove children in place.
    /// </summary>
    public List<HandleBase2> GetChildren()
    {
        return this.children;
    }

    internal void Load(long position, BinaryStreamReader3 reader)
    {
        // Load relies on this order: seek to the position, then read kind, header, the short list,
        // the optional length and the payload, one after another from the same reader.
        id = (uint)position;
        reader.SetPosition(id);
        kind = reader.ReadUInt16();
        header = new AttributeFlags(reader.ReadUInt16());
        List<ushort> shorts = DwfRecordBase.ReadShortList(reader);
        // The length field is present in the stream only when the header reports frozen. Otherwise
        // 65535 stands for "no length read".
        length = header.IsFrozen() ? reader.ReadUInt16() : (ushort)65535;
        ReadPayload(shorts, reader);
    }

    internal static T ReadElement<T>(T element, BinaryStreamReader3 reader) where T : HandleBase2
    {
        if (element.GetValue() == 0u)
        {
            // A handle whose value is 0 is rejected before any body bytes are consumed.
            throw new DwfFormatException(ResourceStrings2.GetString(-923713602));
        }

        // The cast goes through object, so a handle that is not a DwfRecordBase fails at runtime
        // with an InvalidCastException.
        DwfRecordBase record = (DwfRecordBase)(object)element;
        record.ReadBody(reader);
        // The same instance is returned, now filled in from the reader.
        return element;
    }

    internal abstract void ReadPayload(List<ushort> values, BinaryStreamReader3 reader);
}
