/*
 * Converts between four-character ASCII tags and 32-bit unsigned integers, storing the first
 * character in the highest byte. It also keeps a fixed list of tag strings, read from a string
 * table when the type is initialized. FourCcToUInt and UIntToFourCc use the same byte order, so a
 * four-character ASCII tag survives a round trip unchanged. AllTags gathers the tag fields into
 * one array, which IsKnownTag scans for an exact match.
 */
using System;
using System.Text;

/// <summary>
/// A collection of four-character tag codes.
/// </summary>
internal sealed class FourCharCode
{
    public FourCharCode()
        {
        }

    /// <summary>
    /// Static field initializers run in textual order, so every TagNN field must stay above
    /// AllTags; moving the array above them would fill it with nulls.
    /// </summary>
    public static readonly string Tag01 = StringTable.GetString(1523050802);

    public static readonly string Tag02 = StringTable.GetString(1523050791);

    public static readonly string Tag03 = StringTable.GetString(1523050792);

    public static readonly string Tag04 = StringTable.GetString(1523050781);

    public static readonly string Tag05 = StringTable.GetString(1523050758);

    public static readonly string Tag06 = StringTable.GetString(1523050763);

    public static readonly string Tag07 = StringTable.GetString(1523034400);

    public static readonly string Tag08 = StringTable.GetString(1523051004);

    public static readonly string Tag09 = StringTable.GetString(1523050977);

    public static readonly string Tag10 = StringTable.GetString(1523050986);

    public static readonly string Tag11 = StringTable.GetString(1523050975);

    public static readonly string Tag12 = StringTable.GetString(1523050944);

    public static readonly string Tag13 = StringTable.GetString(1523050933);

    public static readonly string Tag14 = StringTable.GetString(1523050942);

    public static readonly string Tag15 = StringTable.GetString(1523050915);

    public static readonly string Tag16 = StringTable.GetString(1523050900);

    public static readonly string Tag17 = StringTable.GetString(1523050905);

    public static readonly string Tag18 = StringTable.GetString(1523050882);

    public static readonly string Tag19 = StringTable.GetString(1523050615);

    public static readonly string Tag20 = StringTable.GetString(1523050616);

    public static readonly string Tag21 = StringTable.GetString(1523050605);

    public static readonly string Tag22 = StringTable.GetString(1523050582);

    public static readonly string Tag23 = StringTable.GetString(1523050587);

    public static readonly string Tag24 = StringTable.GetString(1523050572);

    public static readonly string Tag25 = StringTable.GetString(1523050545);

    public static readonly string Tag26 = StringTable.GetString(1523050554);

    public static readonly string Tag27 = StringTable.GetString(1523050543);

    public static readonly string Tag28 = StringTable.GetString(1523050512);

    public static readonly string Tag29 = StringTable.GetString(1523050501);

    public static readonly string Tag30 = StringTable.GetString(1523050510);

    public static readonly string Tag31 = StringTable.GetString(1523050739);

    public static readonly string Tag32 = StringTable.GetString(1523050724);

    public static readonly string Tag33 = StringTable.GetString(1523050729);

    public static readonly string Tag34 = StringTable.GetString(1523050706);

    public static readonly string Tag35 = StringTable.GetString(1523050695);

    public static readonly string Tag36 = StringTable.GetString(1523050696);

    public static readonly string Tag37 = StringTable.GetString(1523050685);

    public static readonly string Tag38 = StringTable.GetString(1523050662);

    public static readonly string Tag39 = StringTable.GetString(1523050667);

    public static readonly string Tag40 = StringTable.GetString(1523050652);

    public static readonly string Tag41 = StringTable.GetString(1523050625);

    public static readonly string Tag42 = StringTable.GetString(1523050634);

    public static readonly string Tag43 = StringTable.GetString(1523051391);

    public static readonly string Tag44 = StringTable.GetString(1523051360);

    public static readonly string Tag45 = StringTable.GetString(1523051349);

    public static readonly string Tag46 = StringTable.GetString(1523051358);

    public static readonly string Tag47 = StringTable.GetString(1523051331);

    /// <summary>
    /// Array of possible tags.
    /// </summary>
    private static readonly string[] AllTags = new string[]
    {
        Tag01,
        Tag02,
        Tag03,
        Tag04,
        Tag05,
        Tag06,
        Tag07,
        Tag08,
        Tag09,
        Tag10,
        Tag11,
        Tag12,
        Tag13,
        Tag14,
        Tag15,
        Tag16,
        Tag17,
        Tag18,
        Tag19,
        Tag20,
        Tag21,
        Tag22,
        Tag23,
        Tag24,
        Tag25,
        Tag26,
        Tag27,
        Tag28,
        Tag29,
        Tag30,
        Tag31,
        Tag32,
        Tag33,
        Tag34,
        Tag35,
        Tag36,
        Tag37,
        Tag38,
        Tag39,
        Tag40,
        Tag41,
        Tag42,
        Tag43,
        Tag44,
        Tag45,
        Tag46,
        Tag47
    };

    /// <summary>
    /// Converts tag string to unsigned integer.
    /// </summary>
    /// <param name="tag">Tag string.</param>
    /// <returns>Tag unsigned integer.</returns>
    public static uint FourCcToUInt(string tag)
    {
        // Length counts UTF-16 code units, so any string that is not exactly four of them throws
        // ArgumentException, an empty one included; the message and parameter name come from the
        // string table. A null tag throws NullReferenceException here instead.
        if (tag.Length != 4)
        {
            throw new ArgumentException(StringTable.GetString(1523051316), StringTable.GetString(1523051306));
        }

        // Encoding.ASCII replaces each character above U+007F with the byte for '?', so distinct
        // non-ASCII tags can map to the same number.
        byte[] bytes = Encoding.ASCII.GetBytes(tag);
        // Big-endian packing: for "ABCD" the bytes 0x41, 0x42, 0x43 and 0x44 land at shifts 24,
        // 16, 8 and 0, giving 0x41424344.
        uint val = (uint)bytes[0] << 24;
        val |= (uint)bytes[1] << 16;
        val |= (uint)bytes[2] << 8;
        val |= bytes[3];

        return val;
    }

    /// <summary>
    /// Converts unsigned integer to tag string.
    /// </summary>
    /// <param name="value">Tag unsigned integer.</param>
    /// <returns>Tag string.</returns>
    public static string UIntToFourCc(uint value)
    {
        // Unpacks in the same order as FourCcToUInt: 0x41424344 gives bytes 0x41, 0x42, 0x43, 0x44
        // and the string "ABCD"; the 0xFF mask keeps only the byte selected by each shift.
        byte[] buffer = new byte[4];
        buffer[0] = (byte)(0xFF & (value >> 24));
        buffer[1] = (byte)(0xFF & (value >> 16));
        buffer[2] = (byte)(0xFF & (value >> 8));
        buffer[3] = (byte)(0xFF & value);

        // Bytes above 0x7F decode to '?', so values that were not packed from ASCII text do not
        // come back as their original characters.
        var result = Encoding.ASCII.GetString(buffer);
        IsKnownTag(result);
        return result;
    }

    /// <summary>
    /// Compares with string ==, an ordinal case-sensitive match, and returns true on the first
    /// equal entry; a tag not in AllTags gives false, including one that differs only in letter
    /// case.
    /// </summary>
    private static bool IsKnownTag(string tag)
    {
        bool found = false;
        foreach (string item in AllTags)
        {
            if (tag == item)
            {
                found = true;
                break;
            }
        }

        if (!found)
        {
            return false;
        }

        return true;
    }
}
