/*
 * Assigns a Unicode script to code points and strings, and maps each script to a shaping level.
 * DetectScript walks a string one code point at a time and asks LookupScript about each one.
 * LookupScript binary-searches ScriptRanges, a flat array of (first, last, script) records, using
 * the First, Last and Script accessors. GetShapingLevel answers from a dictionary keyed by script,
 * and the Is... predicates classify a script value with plain comparisons. Both tables are static
 * and built at type initialization, the array by its initializer and the dictionary by the static
 * constructor, and no other method writes to either.
 */
using System.Collections.Generic;
using ZenbeMex.Shaping;

/// <summary>
/// Contains the Unicode script ranges and the script shaping levels, and methods to query them.
/// </summary>
internal sealed class ScriptShapingTable
{
    /// <summary>
    /// Offset of a range's first code point inside its three-int record. ScriptRanges stores each
    /// range as the triple first, last, script, so record i starts at array index i * 3 and this
    /// offset is added to reach its lower bound. For record 1 that gives index 3, which holds
    /// 0x0041.
    /// </summary>
    private const int  ScrFirst = 0;
    /// <summary>
    /// Offset of a range's last code point inside its record. Both bounds are inclusive, so a
    /// record such as 0x00AA, 0x00AA covers exactly one code point. For record 1 the index is 1 * 3
    /// + 1 = 4, which holds 0x005A.
    /// </summary>
    private const int ScrLast = 1;
    /// <summary>
    /// Offset of the script value, stored as the int form of a UnicodeScript member; for record 1
    /// it reads index 5, which casts back to Latin. LookupScript depends on four things: records in
    /// ascending order of first code point, no overlaps, first never above last, and an array
    /// length that is a multiple of three. A record placed out of order lets the binary search miss
    /// ranges and report Unknown. A record with a value left out shifts every later triple out of
    /// step with these offsets.
    /// </summary>
    private const int ScrScript = 2;

    /// <summary>
    /// Contains Unicode script name, and Unicode code point values that define ranges
    /// of characters that belong to a Unicode script.  
    /// References for this table are:
    ///
    /// - The Unicode Character Database
    /// - Unicode Standard Annex 24:  Unicode Script names
    /// </summary>
    internal static readonly int[] ScriptRanges =
    {
        0x0000, 0x0040, (int) UnicodeScript.Common,
        0x0041, 0x005A, (int) UnicodeScript.Latin,
        0x005B, 0x0060, (int) UnicodeScript.Common,
        0x0061, 0x007A, (int) UnicodeScript.Latin,
        0x007B, 0x00A9, (int) UnicodeScript.Common,
        0x00AA, 0x00AA, (int) UnicodeScript.Latin,
        0x00AB, 0x00B9, (int) UnicodeScript.Common,
        0x00BA, 0x00BA, (int) UnicodeScript.Latin,
        0x00BB, 0x00BF, (int) UnicodeScript.Common,
        0x00C0, 0x00D6, (int) UnicodeScript.Latin,
        0x00D7, 0x00D7, (int) UnicodeScript.Common,
        0x00D8, 0x00F6, (int) UnicodeScript.Latin,
        0x00F7, 0x00F7, (int) UnicodeScript.Common,
        0x00F8, 0x02B8, (int) UnicodeScript.Latin,
        0x02B9, 0x02DF, (int) UnicodeScript.Common,
        0x02E0, 0x02E4, (int) UnicodeScript.Latin,
        0x02E5, 0x02E9, (int) UnicodeScript.Common,
        0x02EA, 0x02EB, (int) UnicodeScript.Bopomofo,
        0x02EC, 0x02FF, (int) UnicodeScript.Common,
        0x0300, 0x036F, (int) UnicodeScript.Inherited,
        0x0370, 0x0373, (int) UnicodeScript.Greek,
        0x0374, 0x0374, (int) UnicodeScript.Common,
        0x0375, 0x0377, (int) UnicodeScript.Greek,
        0x037A, 0x037D, (int) UnicodeScript.Greek,
        0x037E, 0x037E, (int) UnicodeScript.Common,
        0x037F, 0x037F, (int) UnicodeScript.Greek,
        0x0384, 0x0384, (int) UnicodeScript.Greek,
        0x0385, 0x0385, (int) UnicodeScript.Common,
        0x0386, 0x0386, (int) UnicodeScript.Greek,
        0x0387, 0x0387, (int) UnicodeScript.Common,
        0x0388, 0x038A, (int) UnicodeScript.Greek,
        0x038C, 0x038C, (int) UnicodeScript.Greek,
        0x038E, 0x03A1, (int) UnicodeScript.Greek,
        0x03A3, 0x03E1, (int) UnicodeScript.Greek,
        0x03E2, 0x03EF, (int) UnicodeScript.Coptic,
        0x03F0, 0x03FF, (int) UnicodeScript.Greek,
        0x0400, 0x0484, (int) UnicodeScript.Cyrillic,
        0x0485, 0x0486, (int) UnicodeScript.Inherited,
        0x0487, 0x052F, (int) UnicodeScript.Cyrillic,
        0x0531, 0x0556, (int) UnicodeScript.Armenian,
        0x0559, 0x058A, (int) UnicodeScript.Armenian,
        0x058D, 0x058F, (int) UnicodeScript.Armenian,
        0x0591, 0x05C7, (int) UnicodeScript.Hebrew,
        0x05D0, 0x05EA, (int) UnicodeScript.Hebrew,
        0x05EF, 0x05F4, (int) UnicodeScript.Hebrew,
        0x0600, 0x0604, (int) UnicodeScript.Arabic,
        0x0605, 0x0605, (int) UnicodeScript.Common,
        0x0606, 0x060B, (int) UnicodeScript.Arabic,
        0x060C, 0x060C, (int) UnicodeScript.Common,
        0x060D, 0x061A, (int) UnicodeScript.Arabic,
        0x061B, 0x061B, (int) UnicodeScript.Common,
        0x061C, 0x061C, (int) UnicodeScript.Arabic,
        0x061E, 0x061E, (int) UnicodeScript.Arabic,
        0x061F, 0x061F, (int) UnicodeScript.Common,
        0x0620, 0x063F, (int) UnicodeScript.Arabic,
        0x0640, 0x0640, (int) UnicodeScript.Common,
        0x0641, 0x064A, (int) UnicodeScript.Arabic,
        0x064B, 0x0655, (int) UnicodeScript.Inherited,
        0x0656, 0x066F, (int) UnicodeScript.Arabic,
        0x0670, 0x0670, (int) UnicodeScript.Inherited,
        0x0671, 0x06DC, (int) UnicodeScript.Arabic,
        0x06DD, 0x06DD, (int) UnicodeScript.Common,
        0x06DE, 0x06FF, (int) UnicodeScript.Arabic,
        0x0700, 0x070D, (int) UnicodeScript.Syriac,
        0x070F, 0x074A, (int) UnicodeScript.Syriac,
        0x074D, 0x074F, (int) UnicodeScript.Syriac,
        0x0750, 0x077F, (int) UnicodeScript.Arabic,
        0x0780, 0x07B1, (int) UnicodeScript.Thaana,
        0x07C0, 0x07FA, (int) UnicodeScript.Nko,
        0x07FD, 0x07FF, (int) UnicodeScript.Nko,
        0x0800, 0x082D, (int) UnicodeScript.Samaritan,
        0x0830, 0x083E, (int) UnicodeScript.Samaritan,
        0x0840, 0x085B, (int) UnicodeScript.Mandaic,
        0x085E, 0x085E, (int) UnicodeScript.Mandaic,
        0x0860, 0x086A, (int) UnicodeScript.Syriac,
        0x08A0, 0x08B4, (int) UnicodeScript.Arabic,
        0x08B6, 0x08C7, (int) UnicodeScript.Arabic,
        0x08D3, 0x08E1, (int) UnicodeScript.Arabic,
        0x08E2, 0x08E2, (int) UnicodeScript.Common,
        0x08E3, 0x08FF, (int) UnicodeScript.Arabic,
        0x0900, 0x0950, (int) UnicodeScript.Devanagari,
        0x0951, 0x0954, (int) UnicodeScript.Inherited,
        0x0955, 0x0963, (int) UnicodeScript.Devanagari,
        0x0964, 0x0965, (int) UnicodeScript.Common,
        0x0966, 0x097F, (int) UnicodeScript.Devanagari,
        0x0980, 0x0983, (int) UnicodeScript.Bengali,
        0x0985, 0x098C, (int) UnicodeScript.Bengali,
        0x098F, 0x0990, (int) UnicodeScript.Bengali,
        0x0993, 0x09A8, (int) UnicodeScript.Bengali,
        0x09AA, 0x09B0, (int) UnicodeScript.Bengali,
        0x09B2, 0x09B2, (int) UnicodeScript.Bengali,
        0x09B6, 0x09B9, (int) UnicodeScript.Bengali,
        0x09BC, 0x09C4, (int) UnicodeScript.Bengali,
        0x09C7, 0x09C8, (int) UnicodeScript.Bengali,
        0x09CB, 0x09CE, (int) UnicodeScript.Bengali,
        0x09D7, 0x09D7, (int) UnicodeScript.Bengali,
        0x09DC, 0x09DD, (int) UnicodeScript.Bengali,
        0x09DF, 0x09E3, (int) UnicodeScript.Bengali,
        0x09E6, 0x09FE, (int) UnicodeScript.Bengali,
        0x0A01, 0x0A03, (int) UnicodeScript.Gurmukhi,
        0x0A05, 0x0A0A, (int) UnicodeScript.Gurmukhi,
        0x0A0F, 0x0A10, (int) UnicodeScript.Gurmukhi,
        0x0A13, 0x0A28, (int) UnicodeScript.Gurmukhi,
        0x0A2A, 0x0A30, (int) UnicodeScript.Gurmukhi,
        0x0A32, 0x0A33, (int) UnicodeScript.Gurmukhi,
        0x0A35, 0x0A36, (int) UnicodeScript.Gurmukhi,
        0x0A38, 0x0A39, (int) UnicodeScript.Gurmukhi,
        0x0A3C, 0x0A3C, (int) UnicodeScript.Gurmukhi,
        0x0A3E, 0x0A42, (int) UnicodeScript.Gurmukhi,
        0x0A47, 0x0A48, (int) UnicodeScript.Gurmukhi,
        0x0A4B, 0x0A4D, (int) UnicodeScript.Gurmukhi,
        0x0A51, 0x0A51, (int) UnicodeScript.Gurmukhi,
        0x0A59, 0x0A5C, (int) UnicodeScript.Gurmukhi,
        0x0A5E, 0x0A5E, (int) UnicodeScript.Gurmukhi,
        0x0A66, 0x0A76, (int) UnicodeScript.Gurmukhi,
        0x0A81, 0x0A83, (int) UnicodeScript.Gujarati,
        0x0A85, 0x0A8D, (int) UnicodeScript.Gujarati,
        0x0A8F, 0x0A91, (int) UnicodeScript.Gujarati,
        0x0A93, 0x0AA8, (int) UnicodeScript.Gujarati,
        0x0AAA, 0x0AB0, (int) UnicodeScript.Gujarati,
        0x0AB2, 0x0AB3, (int) UnicodeScript.Gujarati,
        0x0AB5, 0x0AB9, (int) UnicodeScript.Gujarati,
        0x0ABC, 0x0AC5, (int) UnicodeScript.Gujarati,
        0x0AC7, 0x0AC9, (int) UnicodeScript.Gujarati,
        0x0ACB, 0x0ACD, (int) UnicodeScript.Gujarati,
        0x0AD0, 0x0AD0, (int) UnicodeScript.Gujarati,
        0x0AE0, 0x0AE3, (int) UnicodeScript.Gujarati,
        0x0AE6, 0x0AF1, (int) UnicodeScript.Gujarati,
        0x0AF9, 0x0AFF, (int) UnicodeScript.Gujarati,
        0x0B01, 0x0B03, (int) UnicodeScript.Oriya,
        0x0B05, 0x0B0C, (int) UnicodeScript.Oriya,
        0x0B0F, 0x0B10, (int) UnicodeScript.Oriya,
        0x0B13, 0x0B28, (int) UnicodeScript.Oriya,
        0x0B2A, 0x0B30, (int) UnicodeScript.Oriya,
        0x0B32, 0x0B33, (int) UnicodeScript.Oriya,
        0x0B35, 0x0B39, (int) UnicodeScript.Oriya,
        0x0B3C, 0x0B44, (int) UnicodeScript.Oriya,
        0x0B47, 0x0B48, (int) UnicodeScript.Oriya,
        0x0B4B, 0x0B4D, (int) UnicodeScript.Oriya,
        0x0B55, 0x0B57, (int) UnicodeScript.Oriya,
        0x0B5C, 0x0B5D, (int) UnicodeScript.Oriya,
        0x0B5F, 0x0B63, (int) UnicodeScript.Oriya,
        0x0B66, 0x0B77, (int) UnicodeScript.Oriya,
        0x0B82, 0x0B83, (int) UnicodeScript.Tamil,
        0x0B85, 0x0B8A, (int) UnicodeScript.Tamil,
        0x0B8E, 0x0B90, (int) UnicodeScript.Tamil,
        0x0B92, 0x0B95, (int) UnicodeScript.Tamil,
        0x0B99, 0x0B9A, (int) UnicodeScript.Tamil,
        0x0B9C, 0x0B9C, (int) UnicodeScript.Tamil,
        0x0B9E, 0x0B9F, (int) UnicodeScript.Tamil,
        0x0BA3, 0x0BA4, (int) UnicodeScript.Tamil,
        0x0BA8, 0x0BAA, (int) UnicodeScript.Tamil,
        0x0BAE, 0x0BB9, (int) UnicodeScript.Tamil,
        0x0BBE, 0x0BC2, (int) UnicodeScript.Tamil,
        0x0BC6, 0x0BC8, (int) UnicodeScript.Tamil,
        0x0BCA, 0x0BCD, (int) UnicodeScript.Tamil,
        0x0BD0, 0x0BD0, (int) UnicodeScript.Tamil,
        0x0BD7, 0x0BD7, (int) UnicodeScript.Tamil,
        0x0BE6, 0x0BFA, (int) UnicodeScript.Tamil,
        0x0C00, 0x0C0C, (int) UnicodeScript.Telugu,
        0x0C0E, 0x0C10, (int) UnicodeScript.Telugu,
        0x0C12, 0x0C28, (int) UnicodeScript.Telugu,
        0x0C2A, 0x0C39, (int) UnicodeScript.Telugu,
        0x0C3D, 0x0C44, (int) UnicodeScript.Telugu,
        0x0C46, 0x0C48, (int) UnicodeScript.Telugu,
        0x0C4A, 0x0C4D, (int) UnicodeScript.Telugu,
        0x0C55, 0x0C56, (int) UnicodeScript.Telugu,
        0x0C58, 0x0C5A, (int) UnicodeScript.Telugu,
        0x0C60, 0x0C63, (int) UnicodeScript.Telugu,
        0x0C66, 0x0C6F, (int) UnicodeScript.Telugu,
        0x0C77, 0x0C7F, (int) UnicodeScript.Telugu,
        0x0C80, 0x0C8C, (int) UnicodeScript.Kannada,
        0x0C8E, 0x0C90, (int) UnicodeScript.Kannada,
        0x0C92, 0x0CA8, (int) UnicodeScript.Kannada,
        0x0CAA, 0x0CB3, (int) UnicodeScript.Kannada,
        0x0CB5, 0x0CB9, (int) UnicodeScript.Kannada,
        0x0CBC, 0x0CC4, (int) UnicodeScript.Kannada,
        0x0CC6, 0x0CC8, (int) UnicodeScript.Kannada,
        0x0CCA, 0x0CCD, (int) UnicodeScript.Kannada,
        0x0CD5, 0x0CD6, (int) UnicodeScript.Kannada,
        0x0CDE, 0x0CDE, (int) UnicodeScript.Kannada,
        0x0CE0, 0x0CE3, (int) UnicodeScript.Kannada,
        0x0CE6, 0x0CEF, (int) UnicodeScript.Kannada,
        0x0CF1, 0x0CF2, (int) UnicodeScript.Kannada,
        0x0D00, 0x0D0C, (int) UnicodeScript.Malayalam,
        0x0D0E, 0x0D10, (int) UnicodeScript.Malayalam,
        0x0D12, 0x0D44, (int) UnicodeScript.Malayalam,
        0x0D46, 0x0D48, (int) UnicodeScript.Malayalam,
        0x0D4A, 0x0D4F, (int) UnicodeScript.Malayalam,
        0x0D54, 0x0D63, (int) UnicodeScript.Malayalam,
        0x0D66, 0x0D7F, (int) UnicodeScript.Malayalam,
        0x0D81, 0x0D83, (int) UnicodeScript.Sinhala,
        0x0D85, 0x0D96, (int) UnicodeScript.Sinhala,
        0x0D9A, 0x0DB1, (int) UnicodeScript.Sinhala,
        0x0DB3, 0x0DBB, (int) UnicodeScript.Sinhala,
        0x0DBD, 0x0DBD, (int) UnicodeScript.Sinhala,
        0x0DC0, 0x0DC6, (int) UnicodeScript.Sinhala,
        0x0DCA, 0x0DCA, (int) UnicodeScript.Sinhala,
        0x0DCF, 0x0DD4, (int) UnicodeScript.Sinhala,
        0x0DD6, 0x0DD6, (int) UnicodeScript.Sinhala,
        0x0DD8, 0x0DDF, (int) UnicodeScript.Sinhala,
        0x0DE6, 0x0DEF, (int) UnicodeScript.Sinhala,
        0x0DF2, 0x0DF4, (int) UnicodeScript.Sinhala,
        0x0E01, 0x0E3A, (int) UnicodeScript.Thai,
        0x0E3F, 0x0E3F, (int) UnicodeScript.Common,
        0x0E40, 0x0E5B, (int) UnicodeScript.Thai,
        0x0E81, 0x0E82, (int) UnicodeScript.Lao,
        0x0E84, 0x0E84, (int) UnicodeScript.Lao,
        0x0E86, 0x0E8A, (int) UnicodeScript.Lao,
        0x0E8C, 0x0EA3, (int) UnicodeScript.Lao,
        0x0EA5, 0x0EA5, (int) UnicodeScript.Lao,
        0x0EA7, 0x0EBD, (int) UnicodeScript.Lao,
        0x0EC0, 0x0EC4, (int) UnicodeScript.Lao,
        0x0EC6, 0x0EC6, (int) UnicodeScript.Lao,
        0x0EC8, 0x0ECD, (int) UnicodeScript.Lao,
        0x0ED0, 0x0ED9, (int) UnicodeScript.Lao,
        0x0EDC, 0x0EDF, (int) UnicodeScript.Lao,
        0x0F00, 0x0F47, (int) UnicodeScript.Tibetan,
        0x0F49, 0x0F6C, (int) UnicodeScript.Tibetan,
        0x0F71, 0x0F97, (int) UnicodeScript.Tibetan,
        0x0F99, 0x0FBC, (int) UnicodeScript.Tibetan,
        0x0FBE, 0x0FCC, (int) UnicodeScript.Tibetan,
        0x0FCE, 0x0FD4, (int) UnicodeScript.Tibetan,
        0x0FD5, 0x0FD8, (int) UnicodeScript.Common,
        0x0FD9, 0x0FDA, (int) UnicodeScript.Tibetan,
        0x1000, 0x109F, (int) UnicodeScript.Myanmar,
        0x10A0, 0x10C5, (int) UnicodeScript.Georgian,
        0x10C7, 0x10C7, (int) UnicodeScript.Georgian,
        0x10CD, 0x10CD, (int) UnicodeScript.Georgian,
        0x10D0, 0x10FA, (int) UnicodeScript.Georgian,
        0x10FB, 0x10FB, (int) UnicodeScript.Common,
        0x10FC, 0x10FF, (int) UnicodeScript.Georgian,
        0x1100, 0x11FF, (int) UnicodeScript.Hangul,
        0x1200, 0x1248, (int) UnicodeScript.Ethiopic,
        0x124A, 0x124D, (int) UnicodeScript.Ethiopic,
        0x1250, 0x1256, (int) UnicodeScript.Ethiopic,
        0x1258, 0x1258, (int) UnicodeScript.Ethiopic,
        0x125A, 0x125D, (int) UnicodeScript.Ethiopic,
        0x1260, 0x1288, (int) UnicodeScript.Ethiopic,
        0x128A, 0x128D, (int) UnicodeScript.Ethiopic,
        0x1290, 0x12B0, (int) UnicodeScript.Ethiopic,
        0x12B2, 0x12B5, (int) UnicodeScript.Ethiopic,
        0x12B8, 0x12BE, (int) UnicodeScript.Ethiopic,
        0x12C0, 0x12C0, (int) UnicodeScript.Ethiopic,
        0x12C2, 0x12C5, (int) UnicodeScript.Ethiopic,
        0x12C8, 0x12D6, (int) UnicodeScript.Ethiopic,
        0x12D8, 0x1310, (int) UnicodeScript.Ethiopic,
        0x1312, 0x1315, (int) UnicodeScript.Ethiopic,
        0x1318, 0x135A, (int) UnicodeScript.Ethiopic,
        0x135D, 0x137C, (int) UnicodeScript.Ethiopic,
        0x1380, 0x1399, (int) UnicodeScript.Ethiopic,
        0x13A0, 0x13F5, (int) UnicodeScript.Cherokee,
        0x13F8, 0x13FD, (int) UnicodeScript.Cherokee,
        0x1400, 0x167F, (int) UnicodeScript.Canadian_Aboriginal,
        0x1680, 0x169C, (int) UnicodeScript.Ogham,
        0x16A0, 0x16EA, (int) UnicodeScript.Runic,
        0x16EB, 0x16ED, (int) UnicodeScript.Common,
        0x16EE, 0x16F8, (int) UnicodeScript.Runic,
        0x1700, 0x170C, (int) UnicodeScript.Tagalog,
        0x170E, 0x1714, (int) UnicodeScript.Tagalog,
        0x1720, 0x1734, (int) UnicodeScript.Hanunoo,
        0x1735, 0x1736, (int) UnicodeScript.Common,
        0x1740, 0x1753, (int) UnicodeScript.Buhid,
        0x1760, 0x176C, (int) UnicodeScript.Tagbanwa,
        0x176E, 0x1770, (int) UnicodeScript.Tagbanwa,
        0x1772, 0x1773, (int) UnicodeScript.Tagbanwa,
        0x1780, 0x17DD, (int) UnicodeScript.Khmer,
        0x17E0, 0x17E9, (int) UnicodeScript.Khmer,
        0x17F0, 0x17F9, (int) UnicodeScript.Khmer,
        0x1800, 0x1801, (int) UnicodeScript.Mongolian,
        0x1802, 0x1803, (int) UnicodeScript.Common,
        0x1804, 0x1804, (int) UnicodeScript.Mongolian,
        0x1805, 0x1805, (int) UnicodeScript.Common,
        0x1806, 0x180E, (int) UnicodeScript.Mongolian,
        0x1810, 0x1819, (int) UnicodeScript.Mongolian,
        0x1820, 0x1878, (int) UnicodeScript.Mongolian,
        0x1880, 0x18AA, (int) UnicodeScript.Mongolian,
        0x18B0, 0x18F5, (int) UnicodeScript.Canadian_Aboriginal,
        0x1900, 0x191E, (int) UnicodeScript.Limbu,
        0x1920, 0x192B, (int) UnicodeScript.Limbu,
        0x1930, 0x193B, (int) UnicodeScript.Limbu,
        0x1940, 0x1940, (int) UnicodeScript.Limbu,
        0x1944, 0x194F, (int) UnicodeScript.Limbu,
        0x1950, 0x196D, (int) UnicodeScript.Tai_Le,
        0x1970, 0x1974, (int) UnicodeScript.Tai_Le,
        0x1980, 0x19AB, (int) UnicodeScript.New_Tai_Lue,
        0x19B0, 0x19C9, (int) UnicodeScript.New_Tai_Lue,
        0x19D0, 0x19DA, (int) UnicodeScript.New_Tai_Lue,
        0x19DE, 0x19DF, (int) UnicodeScript.New_Tai_Lue,
        0x19E0, 0x19FF, (int) UnicodeScript.Khmer,
        0x1A00, 0x1A1B, (int) UnicodeScript.Buginese,
        0x1A1E, 0x1A1F, (int) UnicodeScript.Buginese,
        0x1A20, 0x1A5E, (int) UnicodeScript.Tai_Tham,
        0x1A60, 0x1A7C, (int) UnicodeScript.Tai_Tham,
        0x1A7F, 0x1A89, (int) UnicodeScript.Tai_Tham,
        0x1A90, 0x1A99, (int) UnicodeScript.Tai_Tham,
        0x1AA0, 0x1AAD, (int) UnicodeScript.Tai_Tham,
        0x1AB0, 0x1AC0, (int) UnicodeScript.Inherited,
        0x1B00, 0x1B4B, (int) UnicodeScript.Balinese,
        0x1B50, 0x1B7C, (int) UnicodeScript.Balinese,
        0x1B80, 0x1BBF, (int) UnicodeScript.Sundanese,
        0x1BC0, 0x1BF3, (int) UnicodeScript.Batak,
        0x1BFC, 0x1BFF, (int) UnicodeScript.Batak,
        0x1C00, 0x1C37, (int) UnicodeScript.Lepcha,
        0x1C3B, 0x1C49, (int) UnicodeScript.Lepcha,
        0x1C4D, 0x1C4F, (int) UnicodeScript.Lepcha,
        0x1C50, 0x1C7F, (int) UnicodeScript.Ol_Chiki,
        0x1C80, 0x1C88, (int) UnicodeScript.Cyrillic,
        0x1C90, 0x1CBA, (int) UnicodeScript.Georgian,
        0x1CBD, 0x1CBF, (int) UnicodeScript.Georgian,
        0x1CC0, 0x1CC7, (int) UnicodeScript.Sundanese,
        0x1CD0, 0x1CD2, (int) UnicodeScript.Inherited,
        0x1CD3, 0x1CD3, (int) UnicodeScript.Common,
        0x1CD4, 0x1CE0, (int) UnicodeScript.Inherited,
        0x1CE1, 0x1CE1, (int) UnicodeScript.Common,
        0x1CE2, 0x1CE8, (int) UnicodeScript.Inherited,
        0x1CE9, 0x1CEC, (int) UnicodeScript.Common,
        0x1CED, 0x1CED, (int) UnicodeScript.Inherited,
        0x1CEE, 0x1CF3, (int) UnicodeScript.Common,
        0x1CF4, 0x1CF4, (int) UnicodeScript.Inherited,
        0x1CF5, 0x1CF7, (int) UnicodeScript.Common,
        0x1CF8, 0x1CF9, (int) UnicodeScript.Inherited,
        0x1CFA, 0x1CFA, (int) UnicodeScript.Common,
        0x1D00, 0x1D25, (int) UnicodeScript.Latin,
        0x1D26, 0x1D2A, (int) UnicodeScript.Greek,
        0x1D2B, 0x1D2B, (int) UnicodeScript.Cyrillic,
        0x1D2C, 0x1D5C, (int) UnicodeScript.Latin,
        0x1D5D, 0x1D61, (int) UnicodeScript.Greek,
        0x1D62, 0x1D65, (int) UnicodeScript.Latin,
        0x1D66, 0x1D6A, (int) UnicodeScript.Greek,
        0x1D6B, 0x1D77, (int) UnicodeScript.Latin,
        0x1D78, 0x1D78, (int) UnicodeScript.Cyrillic,
        0x1D79, 0x1DBE, (int) UnicodeScript.Latin,
        0x1DBF, 0x1DBF, (int) UnicodeScript.Greek,
        0x1DC0, 0x1DF9, (int) UnicodeScript.Inherited,
        0x1DFB, 0x1DFF, (int) UnicodeScript.Inherited,
        0x1E00, 0x1EFF, (int) UnicodeScript.Latin,
        0x1F00, 0x1F15, (int) UnicodeScript.Greek,
        0x1F18, 0x1F1D, (int) UnicodeScript.Greek,
        0x1F20, 0x1F45, (int) UnicodeScript.Greek,
        0x1F48, 0x1F4D, (int) UnicodeScript.Greek,
        0x1F50, 0x1F57, (int) UnicodeScript.Greek,
        0x1F59, 0x1F59, (int) UnicodeScript.Greek,
        0x1F5B, 0x1F5B, (int) UnicodeScript.Greek,
        0x1F5D, 0x1F5D, (int) UnicodeScript.Greek,
        0x1F5F, 0x1F7D, (int) UnicodeScript.Greek,
        0x1F80, 0x1FB4, (int) UnicodeScript.Greek,
        0x1FB6, 0x1FC4, (int) UnicodeScript.Greek,
        0x1FC6, 0x1FD3, (int) UnicodeScript.Greek,
        0x1FD6, 0x1FDB, (int) UnicodeScript.Greek,
        0x1FDD, 0x1FEF, (int) UnicodeScript.Greek,
        0x1FF2, 0x1FF4, (int) UnicodeScript.Greek,
        0x1FF6, 0x1FFE, (int) UnicodeScript.Greek,
        0x2000, 0x200B, (int) UnicodeScript.Common,
        0x200C, 0x200D, (int) UnicodeScript.Inherited,
        0x200E, 0x2064, (int) UnicodeScript.Common,
        0x2066, 0x2070, (int) UnicodeScript.Common,
        0x2071, 0x2071, (int) UnicodeScript.Latin,
        0x2074, 0x207E, (int) UnicodeScript.Common,
        0x207F, 0x207F, (int) UnicodeScript.Latin,
        0x2080, 0x208E, (int) UnicodeScript.Common,
        0x2090, 0x209C, (int) UnicodeScript.Latin,
        0x20A0, 0x20BF, (int) UnicodeScript.Common,
        0x20D0, 0x20F0, (int) UnicodeScript.Inherited,
        0x2100, 0x2125, (int) UnicodeScript.Common,
        0x2126, 0x2126, (int) UnicodeScript.Greek,
        0x2127, 0x2129, (int) UnicodeScript.Common,
        0x212A, 0x212B, (int) UnicodeScript.Latin,
        0x212C, 0x2131, (int) UnicodeScript.Common,
        0x2132, 0x2132, (int) UnicodeScript.Latin,
        0x2133, 0x214D, (int) UnicodeScript.Common,
        0x214E, 0x214E, (int) UnicodeScript.Latin,
        0x214F, 0x215F, (int) UnicodeScript.Common,
        0x2160, 0x2188, (int) UnicodeScript.Latin,
        0x2189, 0x218B, (int) UnicodeScript.Common,
        0x2190, 0x2426, (int) UnicodeScript.Common,
        0x2440, 0x244A, (int) UnicodeScript.Common,
        0x2460, 0x27FF, (int) UnicodeScript.Common,
        0x2800, 0x28FF, (int) UnicodeScript.Braille,
        0x2900, 0x2B73, (int) UnicodeScript.Common,
        0x2B76, 0x2B95, (int) UnicodeScript.Common,
        0x2B97, 0x2BFF, (int) UnicodeScript.Common,
        0x2C00, 0x2C2E, (int) UnicodeScript.Glagolitic,
        0x2C30, 0x2C5E, (int) UnicodeScript.Glagolitic,
        0x2C60, 0x2C7F, (int) UnicodeScript.Latin,
        0x2C80, 0x2CF3, (int) UnicodeScript.Coptic,
        0x2CF9, 0x2CFF, (int) UnicodeScript.Coptic,
        0x2D00, 0x2D25, (int) UnicodeScript.Georgian,
        0x2D27, 0x2D27, (int) UnicodeScript.Georgian,
        0x2D2D, 0x2D2D, (int) UnicodeScript.Georgian,
        0x2D30, 0x2D67, (int) UnicodeScript.Tifinagh,
        0x2D6F, 0x2D70, (int) UnicodeScript.Tifinagh,
        0x2D7F, 0x2D7F, (int) UnicodeScript.Tifinagh,
        0x2D80, 0x2D96, (int) UnicodeScript.Ethiopic,
        0x2DA0, 0x2DA6, (int) UnicodeScript.Ethiopic,
        0x2DA8, 0x2DAE, (int) UnicodeScript.Ethiopic,
        0x2DB0, 0x2DB6, (int) UnicodeScript.Ethiopic,
        0x2DB8, 0x2DBE, (int) UnicodeScript.Ethiopic,
        0x2DC0, 0x2DC6, (int) UnicodeScript.Ethiopic,
        0x2DC8, 0x2DCE, (int) UnicodeScript.Ethiopic,
        0x2DD0, 0x2DD6, (int) UnicodeScript.Ethiopic,
        0x2DD8, 0x2DDE, (int) UnicodeScript.Ethiopic,
        0x2DE0, 0x2DFF, (int) UnicodeScript.Cyrillic,
        0x2E00, 0x2E52, (int) UnicodeScript.Common,
        0x2E80, 0x2E99, (int) UnicodeScript.Han,
        0x2E9B, 0x2EF3, (int) UnicodeScript.Han,
        0x2F00, 0x2FD5, (int) UnicodeScript.Han,
        0x2FF0, 0x2FFB, (int) UnicodeScript.Common,
        0x3000, 0x3004, (int) UnicodeScript.Common,
        0x3005, 0x3005, (int) UnicodeScript.Han,
        0x3006, 0x3006, (int) UnicodeScript.Common,
        0x3007, 0x3007, (int) UnicodeScript.Han,
        0x3008, 0x3020, (int) UnicodeScript.Common,
        0x3021, 0x3029, (int) UnicodeScript.Han,
        0x302A, 0x302D, (int) UnicodeScript.Inherited,
        0x302E, 0x302F, (int) UnicodeScript.Hangul,
        0x3030, 0x3037, (int) UnicodeScript.Common,
        0x3038, 0x303B, (int) UnicodeScript.Han,
        0x303C, 0x303F, (int) UnicodeScript.Common,
        0x3041, 0x3096, (int) UnicodeScript.Hiragana,
        0x3099, 0x309A, (int) UnicodeScript.Inherited,
        0x309B, 0x309C, (int) UnicodeScript.Common,
        0x309D, 0x309F, (int) UnicodeScript.Hiragana,
        0x30A0, 0x30A0, (int) UnicodeScript.Common,
        0x30A1, 0x30FA, (int) UnicodeScript.Katakana,
        0x30FB, 0x30FC, (int) UnicodeScript.Common,
        0x30FD, 0x30FF, (int) UnicodeScript.Katakana,
        0x3105, 0x312F, (int) UnicodeScript.Bopomofo,
        0x3131, 0x318E, (int) UnicodeScript.Hangul,
        0x3190, 0x319F, (int) UnicodeScript.Common,
        0x31A0, 0x31BF, (int) UnicodeScript.Bopomofo,
        0x31C0, 0x31E3, (int) UnicodeScript.Common,
        0x31F0, 0x31FF, (int) UnicodeScript.Katakana,
        0x3200, 0x321E, (int) UnicodeScript.Hangul,
        0x3220, 0x325F, (int) UnicodeScript.Common,
        0x3260, 0x327E, (int) UnicodeScript.Hangul,
        0x327F, 0x32CF, (int) UnicodeScript.Common,
        0x32D0, 0x32FE, (int) UnicodeScript.Katakana,
        0x32FF, 0x32FF, (int) UnicodeScript.Common,
        0x3300, 0x3357, (int) UnicodeScript.Katakana,
        0x3358, 0x33FF, (int) UnicodeScript.Common,
        0x3400, 0x4DBF, (int) UnicodeScript.Han,
        0x4DC0, 0x4DFF, (int) UnicodeScript.Common,
        0x4E00, 0x9FFC, (int) UnicodeScript.Han,
        0xA000, 0xA48C, (int) UnicodeScript.Yi,
        0xA490, 0xA4C6, (int) UnicodeScript.Yi,
        0xA4D0, 0xA4FF, (int) UnicodeScript.Lisu,
        0xA500, 0xA62B, (int) UnicodeScript.Vai,
        0xA640, 0xA69F, (int) UnicodeScript.Cyrillic,
        0xA6A0, 0xA6F7, (int) UnicodeScript.Bamum,
        0xA700, 0xA721, (int) UnicodeScript.Common,
        0xA722, 0xA787, (int) UnicodeScript.Latin,
        0xA788, 0xA78A, (int) UnicodeScript.Common,
        0xA78B, 0xA7BF, (int) UnicodeScript.Latin,
        0xA7C2, 0xA7CA, (int) UnicodeScript.Latin,
        0xA7F5, 0xA7FF, (int) UnicodeScript.Latin,
        0xA800, 0xA82C, (int) UnicodeScript.Syloti_Nagri,
        0xA830, 0xA839, (int) UnicodeScript.Common,
        0xA840, 0xA877, (int) UnicodeScript.Phags_Pa,
        0xA880, 0xA8C5, (int) UnicodeScript.Saurashtra,
        0xA8CE, 0xA8D9, (int) UnicodeScript.Saurashtra,
        0xA8E0, 0xA8FF, (int) UnicodeScript.Devanagari,
        0xA900, 0xA92D, (int) UnicodeScript.Kayah_Li,
        0xA92E, 0xA92E, (int) UnicodeScript.Common,
        0xA92F, 0xA92F, (int) UnicodeScript.Kayah_Li,
        0xA930, 0xA953, (int) UnicodeScript.Rejang,
        0xA95F, 0xA95F, (int) UnicodeScript.Rejang,
        0xA960, 0xA97C, (int) UnicodeScript.Hangul,
        0xA980, 0xA9CD, (int) UnicodeScript.Javanese,
        0xA9CF, 0xA9CF, (int) UnicodeScript.Common,
        0xA9D0, 0xA9D9, (int) UnicodeScript.Javanese,
        0xA9DE, 0xA9DF, (int) UnicodeScript.Javanese,
        0xA9E0, 0xA9FE, (int) UnicodeScript.Myanmar,
        0xAA00, 0xAA36, (int) UnicodeScript.Cham,
        0xAA40, 0xAA4D, (int) UnicodeScript.Cham,
        0xAA50, 0xAA59, (int) UnicodeScript.Cham,
        0xAA5C, 0xAA5F, (int) UnicodeScript.Cham,
        0xAA60, 0xAA7F, (int) UnicodeScript.Myanmar,
        0xAA80, 0xAAC2, (int) UnicodeScript.Tai_Viet,
        0xAADB, 0xAADF, (int) UnicodeScript.Tai_Viet,
        0xAAE0, 0xAAF6, (int) UnicodeScript.Meetei_Mayek,
        0xAB01, 0xAB06, (int) UnicodeScript.Ethiopic,
        0xAB09, 0xAB0E, (int) UnicodeScript.Ethiopic,
        0xAB11, 0xAB16, (int) UnicodeScript.Ethiopic,
        0xAB20, 0xAB26, (int) UnicodeScript.Ethiopic,
        0xAB28, 0xAB2E, (int) UnicodeScript.Ethiopic,
        0xAB30, 0xAB5A, (int) UnicodeScript.Latin,
        0xAB5B, 0xAB5B, (int) UnicodeScript.Common,
        0xAB5C, 0xAB64, (int) UnicodeScript.Latin,
        0xAB65, 0xAB65, (int) UnicodeScript.Greek,
        0xAB66, 0xAB69, (int) UnicodeScript.Latin,
        0xAB6A, 0xAB6B, (int) UnicodeScript.Common,
        0xAB70, 0xABBF, (int) UnicodeScript.Cherokee,
        0xABC0, 0xABED, (int) UnicodeScript.Meetei_Mayek,
        0xABF0, 0xABF9, (int) UnicodeScript.Meetei_Mayek,
        0xAC00, 0xD7A3, (int) UnicodeScript.Hangul,
        0xD7B0, 0xD7C6, (int) UnicodeScript.Hangul,
        0xD7CB, 0xD7FB, (int) UnicodeScript.Hangul,
        0xF900, 0xFA6D, (int) UnicodeScript.Han,
        0xFA70, 0xFAD9, (int) UnicodeScript.Han,
        0xFB00, 0xFB06, (int) UnicodeScript.Latin,
        0xFB13, 0xFB17, (int) UnicodeScript.Armenian,
        0xFB1D, 0xFB36, (int) UnicodeScript.Hebrew,
        0xFB38, 0xFB3C, (int) UnicodeScript.Hebrew,
        0xFB3E, 0xFB3E, (int) UnicodeScript.Hebrew,
        0xFB40, 0xFB41, (int) UnicodeScript.Hebrew,
        0xFB43, 0xFB44, (int) UnicodeScript.Hebrew,
        0xFB46, 0xFB4F, (int) UnicodeScript.Hebrew,
        0xFB50, 0xFBC1, (int) UnicodeScript.Arabic,
        0xFBD3, 0xFD3D, (int) UnicodeScript.Arabic,
        0xFD3E, 0xFD3F, (int) UnicodeScript.Common,
        0xFD50, 0xFD8F, (int) UnicodeScript.Arabic,
        0xFD92, 0xFDC7, (int) UnicodeScript.Arabic,
        0xFDF0, 0xFDFD, (int) UnicodeScript.Arabic,
        0xFE00, 0xFE0F, (int) UnicodeScript.Inherited,
        0xFE10, 0xFE19, (int) UnicodeScript.Common,
        0xFE20, 0xFE2D, (int) UnicodeScript.Inherited,
        0xFE2E, 0xFE2F, (int) UnicodeScript.Cyrillic,
        0xFE30, 0xFE52, (int) UnicodeScript.Common,
        0xFE54, 0xFE66, (int) UnicodeScript.Common,
        0xFE68, 0xFE6B, (int) UnicodeScript.Common,
        0xFE70, 0xFE74, (int) UnicodeScript.Arabic,
        0xFE76, 0xFEFC, (int) UnicodeScript.Arabic,
        0xFEFF, 0xFEFF, (int) UnicodeScript.Common,
        0xFF01, 0xFF20, (int) UnicodeScript.Common,
        0xFF21, 0xFF3A, (int) UnicodeScript.Latin,
        0xFF3B, 0xFF40, (int) UnicodeScript.Common,
        0xFF41, 0xFF5A, (int) UnicodeScript.Latin,
        0xFF5B, 0xFF65, (int) UnicodeScript.Common,
        0xFF66, 0xFF6F, (int) UnicodeScript.Katakana,
        0xFF70, 0xFF70, (int) UnicodeScript.Common,
        0xFF71, 0xFF9D, (int) UnicodeScript.Katakana,
        0xFF9E, 0xFF9F, (int) UnicodeScript.Common,
        0xFFA0, 0xFFBE, (int) UnicodeScript.Hangul,
        0xFFC2, 0xFFC7, (int) UnicodeScript.Hangul,
        0xFFCA, 0xFFCF, (int) UnicodeScript.Hangul,
        0xFFD2, 0xFFD7, (int) UnicodeScript.Hangul,
        0xFFDA, 0xFFDC, (int) UnicodeScript.Hangul,
        0xFFE0, 0xFFE6, (int) UnicodeScript.Common,
        0xFFE8, 0xFFEE, (int) UnicodeScript.Common,
        0xFFF9, 0xFFFD, (int) UnicodeScript.Common,
        0x10000, 0x1000B, (int) UnicodeScript.Linear_B,
        0x1000D, 0x10026, (int) UnicodeScript.Linear_B,
        0x10028, 0x1003A, (int) UnicodeScript.Linear_B,
        0x1003C, 0x1003D, (int) UnicodeScript.Linear_B,
        0x1003F, 0x1004D, (int) UnicodeScript.Linear_B,
        0x10050, 0x1005D, (int) UnicodeScript.Linear_B,
        0x10080, 0x100FA, (int) UnicodeScript.Linear_B,
        0x10100, 0x10102, (int) UnicodeScript.Common,
        0x10107, 0x10133, (int) UnicodeScript.Common,
        0x10137, 0x1013F, (int) UnicodeScript.Common,
        0x10140, 0x1018E, (int) UnicodeScript.Greek,
        0x10190, 0x1019C, (int) UnicodeScript.Common,
        0x101A0, 0x101A0, (int) UnicodeScript.Greek,
        0x101D0, 0x101FC, (int) UnicodeScript.Common,
        0x101FD, 0x101FD, (int) UnicodeScript.Inherited,
        0x10280, 0x1029C, (int) UnicodeScript.Lycian,
        0x102A0, 0x102D0, (int) UnicodeScript.Carian,
        0x102E0, 0x102E0, (int) UnicodeScript.Inherited,
        0x102E1, 0x102FB, (int) UnicodeScript.Common,
        0x10300, 0x10323, (int) UnicodeScript.Old_Italic,
        0x1032D, 0x1032F, (int) UnicodeScript.Old_Italic,
        0x10330, 0x1034A, (int) UnicodeScript.Gothic,
        0x10350, 0x1037A, (int) UnicodeScript.Old_Permic,
        0x10380, 0x1039D, (int) UnicodeScript.Ugaritic,
        0x1039F, 0x1039F, (int) UnicodeScript.Ugaritic,
        0x103A0, 0x103C3, (int) UnicodeScript.Old_Persian,
        0x103C8, 0x103D5, (int) UnicodeScript.Old_Persian,
        0x10400, 0x1044F, (int) UnicodeScript.Deseret,
        0x10450, 0x1047F, (int) UnicodeScript.Shavian,
        0x10480, 0x1049D, (int) UnicodeScript.Osmanya,
        0x104A0, 0x104A9, (int) UnicodeScript.Osmanya,
        0x104B0, 0x104D3, (int) UnicodeScript.Osage,
        0x104D8, 0x104FB, (int) UnicodeScript.Osage,
        0x10500, 0x10527, (int) UnicodeScript.Elbasan,
        0x10530, 0x10563, (int) UnicodeScript.Caucasian_Albanian,
        0x1056F, 0x1056F, (int) UnicodeScript.Caucasian_Albanian,
        0x10600, 0x10736, (int) UnicodeScript.Linear_A,
        0x10740, 0x10755, (int) UnicodeScript.Linear_A,
        0x10760, 0x10767, (int) UnicodeScript.Linear_A,
        0x10800, 0x10805, (int) UnicodeScript.Cypriot,
        0x10808, 0x10808, (int) UnicodeScript.Cypriot,
        0x1080A, 0x10835, (int) UnicodeScript.Cypriot,
        0x10837, 0x10838, (int) UnicodeScript.Cypriot,
        0x1083C, 0x1083C, (int) UnicodeScript.Cypriot,
        0x1083F, 0x1083F, (int) UnicodeScript.Cypriot,
        0x10840, 0x10855, (int) UnicodeScript.Imperial_Aramaic,
        0x10857, 0x1085F, (int) UnicodeScript.Imperial_Aramaic,
        0x10860, 0x1087F, (int) UnicodeScript.Palmyrene,
        0x10880, 0x1089E, (int) UnicodeScript.Nabataean,
        0x108A7, 0x108AF, (int) UnicodeScript.Nabataean,
        0x108E0, 0x108F2, (int) UnicodeScript.Hatran,
        0x108F4, 0x108F5, (int) UnicodeScript.Hatran,
        0x108FB, 0x108FF, (int) UnicodeScript.Hatran,
        0x10900, 0x1091B, (int) UnicodeScript.Phoenician,
        0x1091F, 0x1091F, (int) UnicodeScript.Phoenician,
        0x10920, 0x10939, (int) UnicodeScript.Lydian,
        0x1093F, 0x1093F, (int) UnicodeScript.Lydian,
        0x10980, 0x1099F, (int) UnicodeScript.Meroitic_Hieroglyphs,
        0x109A0, 0x109B7, (int) UnicodeScript.Meroitic_Cursive,
        0x109BC, 0x109CF, (int) UnicodeScript.Meroitic_Cursive,
        0x109D2, 0x109FF, (int) UnicodeScript.Meroitic_Cursive,
        0x10A00, 0x10A03, (int) UnicodeScript.Kharoshthi,
        0x10A05, 0x10A06, (int) UnicodeScript.Kharoshthi,
        0x10A0C, 0x10A13, (int) UnicodeScript.Kharoshthi,
        0x10A15, 0x10A17, (int) UnicodeScript.Kharoshthi,
        0x10A19, 0x10A35, (int) UnicodeScript.Kharoshthi,
        0x10A38, 0x10A3A, (int) UnicodeScript.Kharoshthi,
        0x10A3F, 0x10A48, (int) UnicodeScript.Kharoshthi,
        0x10A50, 0x10A58, (int) UnicodeScript.Kharoshthi,
        0x10A60, 0x10A7F, (int) UnicodeScript.Old_South_Arabian,
        0x10A80, 0x10A9F, (int) UnicodeScript.Old_North_Arabian,
        0x10AC0, 0x10AE6, (int) UnicodeScript.Manichaean,
        0x10AEB, 0x10AF6, (int) UnicodeScript.Manichaean,
        0x10B00, 0x10B35, (int) UnicodeScript.Avestan,
        0x10B39, 0x10B3F, (int) UnicodeScript.Avestan,
        0x10B40, 0x10B55, (int) UnicodeScript.Inscriptional_Parthian,
        0x10B58, 0x10B5F, (int) UnicodeScript.Inscriptional_Parthian,
        0x10B60, 0x10B72, (int) UnicodeScript.Inscriptional_Pahlavi,
        0x10B78, 0x10B7F, (int) UnicodeScript.Inscriptional_Pahlavi,
        0x10B80, 0x10B91, (int) UnicodeScript.Psalter_Pahlavi,
        0x10B99, 0x10B9C, (int) UnicodeScript.Psalter_Pahlavi,
        0x10BA9, 0x10BAF, (int) UnicodeScript.Psalter_Pahlavi,
        0x10C00, 0x10C48, (int) UnicodeScript.Old_Turkic,
        0x10C80, 0x10CB2, (int) UnicodeScript.Old_Hungarian,
        0x10CC0, 0x10CF2, (int) UnicodeScript.Old_Hungarian,
        0x10CFA, 0x10CFF, (int) UnicodeScript.Old_Hungarian,
        0x10D00, 0x10D27, (int) UnicodeScript.Hanifi_Rohingya,
        0x10D30, 0x10D39, (int) UnicodeScript.Hanifi_Rohingya,
        0x10E60, 0x10E7E, (int) UnicodeScript.Arabic,
        0x10E80, 0x10EA9, (int) UnicodeScript.Yezidi,
        0x10EAB, 0x10EAD, (int) UnicodeScript.Yezidi,
        0x10EB0, 0x10EB1, (int) UnicodeScript.Yezidi,
        0x10F00, 0x10F27, (int) UnicodeScript.Old_Sogdian,
        0x10F30, 0x10F59, (int) UnicodeScript.Sogdian,
        0x10FB0, 0x10FCB, (int) UnicodeScript.Chorasmian,
        0x10FE0, 0x10FF6, (int) UnicodeScript.Elymaic,
        0x11000, 0x1104D, (int) UnicodeScript.Brahmi,
        0x11052, 0x1106F, (int) UnicodeScript.Brahmi,
        0x1107F, 0x1107F, (int) UnicodeScript.Brahmi,
        0x11080, 0x110C1, (int) UnicodeScript.Kaithi,
        0x110CD, 0x110CD, (int) UnicodeScript.Kaithi,
        0x110D0, 0x110E8, (int) UnicodeScript.Sora_Sompeng,
        0x110F0, 0x110F9, (int) UnicodeScript.Sora_Sompeng,
        0x11100, 0x11134, (int) UnicodeScript.Chakma,
        0x11136, 0x11147, (int) UnicodeScript.Chakma,
        0x11150, 0x11176, (int) UnicodeScript.Mahajani,
        0x11180, 0x111DF, (int) UnicodeScript.Sharada,
        0x111E1, 0x111F4, (int) UnicodeScript.Sinhala,
        0x11200, 0x11211, (int) UnicodeScript.Khojki,
        0x11213, 0x1123E, (int) UnicodeScript.Khojki,
        0x11280, 0x11286, (int) UnicodeScript.Multani,
        0x11288, 0x11288, (int) UnicodeScript.Multani,
        0x1128A, 0x1128D, (int) UnicodeScript.Multani,
        0x1128F, 0x1129D, (int) UnicodeScript.Multani,
        0x1129F, 0x112A9, (int) UnicodeScript.Multani,
        0x112B0, 0x112EA, (int) UnicodeScript.Khudawadi,
        0x112F0, 0x112F9, (int) UnicodeScript.Khudawadi,
        0x11300, 0x11303, (int) UnicodeScript.Grantha,
        0x11305, 0x1130C, (int) UnicodeScript.Grantha,
        0x1130F, 0x11310, (int) UnicodeScript.Grantha,
        0x11313, 0x11328, (int) UnicodeScript.Grantha,
        0x1132A, 0x11330, (int) UnicodeScript.Grantha,
        0x11332, 0x11333, (int) UnicodeScript.Grantha,
        0x11335, 0x11339, (int) UnicodeScript.Grantha,
        0x1133B, 0x1133B, (int) UnicodeScript.Inherited,
        0x1133C, 0x11344, (int) UnicodeScript.Grantha,
        0x11347, 0x11348, (int) UnicodeScript.Grantha,
        0x1134B, 0x1134D, (int) UnicodeScript.Grantha,
        0x11350, 0x11350, (int) UnicodeScript.Grantha,
        0x11357, 0x11357, (int) UnicodeScript.Grantha,
        0x1135D, 0x11363, (int) UnicodeScript.Grantha,
        0x11366, 0x1136C, (int) UnicodeScript.Grantha,
        0x11370, 0x11374, (int) UnicodeScript.Grantha,
        0x11400, 0x1145B, (int) UnicodeScript.Newa,
        0x1145D, 0x11461, (int) UnicodeScript.Newa,
        0x11480, 0x114C7, (int) UnicodeScript.Tirhuta,
        0x114D0, 0x114D9, (int) UnicodeScript.Tirhuta,
        0x11580, 0x115B5, (int) UnicodeScript.Siddham,
        0x115B8, 0x115DD, (int) UnicodeScript.Siddham,
        0x11600, 0x11644, (int) UnicodeScript.Modi,
        0x11650, 0x11659, (int) UnicodeScript.Modi,
        0x11660, 0x1166C, (int) UnicodeScript.Mongolian,
        0x11680, 0x116B8, (int) UnicodeScript.Takri,
        0x116C0, 0x116C9, (int) UnicodeScript.Takri,
        0x11700, 0x1171A, (int) UnicodeScript.Ahom,
        0x1171D, 0x1172B, (int) UnicodeScript.Ahom,
        0x11730, 0x1173F, (int) UnicodeScript.Ahom,
        0x11800, 0x1183B, (int) UnicodeScript.Dogra,
        0x118A0, 0x118F2, (int) UnicodeScript.Warang_Citi,
        0x118FF, 0x118FF, (int) UnicodeScript.Warang_Citi,
        0x11900, 0x11906, (int) UnicodeScript.Dives_Akuru,
        0x11909, 0x11909, (int) UnicodeScript.Dives_Akuru,
        0x1190C, 0x11913, (int) UnicodeScript.Dives_Akuru,
        0x11915, 0x11916, (int) UnicodeScript.Dives_Akuru,
        0x11918, 0x11935, (int) UnicodeScript.Dives_Akuru,
        0x11937, 0x11938, (int) UnicodeScript.Dives_Akuru,
        0x1193B, 0x11946, (int) UnicodeScript.Dives_Akuru,
        0x11950, 0x11959, (int) UnicodeScript.Dives_Akuru,
        0x119A0, 0x119A7, (int) UnicodeScript.Nandinagari,
        0x119AA, 0x119D7, (int) UnicodeScript.Nandinagari,
        0x119DA, 0x119E4, (int) UnicodeScript.Nandinagari,
        0x11A00, 0x11A47, (int) UnicodeScript.Zanabazar_Square,
        0x11A50, 0x11AA2, (int) UnicodeScript.Soyombo,
        0x11AC0, 0x11AF8, (int) UnicodeScript.Pau_Cin_Hau,
        0x11C00, 0x11C08, (int) UnicodeScript.Bhaiksuki,
        0x11C0A, 0x11C36, (int) UnicodeScript.Bhaiksuki,
        0x11C38, 0x11C45, (int) UnicodeScript.Bhaiksuki,
        0x11C50, 0x11C6C, (int) UnicodeScript.Bhaiksuki,
        0x11C70, 0x11C8F, (int) UnicodeScript.Marchen,
        0x11C92, 0x11CA7, (int) UnicodeScript.Marchen,
        0x11CA9, 0x11CB6, (int) UnicodeScript.Marchen,
        0x11D00, 0x11D06, (int) UnicodeScript.Masaram_Gondi,
        0x11D08, 0x11D09, (int) UnicodeScript.Masaram_Gondi,
        0x11D0B, 0x11D36, (int) UnicodeScript.Masaram_Gondi,
        0x11D3A, 0x11D3A, (int) UnicodeScript.Masaram_Gondi,
        0x11D3C, 0x11D3D, (int) UnicodeScript.Masaram_Gondi,
        0x11D3F, 0x11D47, (int) UnicodeScript.Masaram_Gondi,
        0x11D50, 0x11D59, (int) UnicodeScript.Masaram_Gondi,
        0x11D60, 0x11D65, (int) UnicodeScript.Gunjala_Gondi,
        0x11D67, 0x11D68, (int) UnicodeScript.Gunjala_Gondi,
        0x11D6A, 0x11D8E, (int) UnicodeScript.Gunjala_Gondi,
        0x11D90, 0x11D91, (int) UnicodeScript.Gunjala_Gondi,
        0x11D93, 0x11D98, (int) UnicodeScript.Gunjala_Gondi,
        0x11DA0, 0x11DA9, (int) UnicodeScript.Gunjala_Gondi,
        0x11EE0, 0x11EF8, (int) UnicodeScript.Makasar,
        0x11FB0, 0x11FB0, (int) UnicodeScript.Lisu,
        0x11FC0, 0x11FF1, (int) UnicodeScript.Tamil,
        0x11FFF, 0x11FFF, (int) UnicodeScript.Tamil,
        0x12000, 0x12399, (int) UnicodeScript.Cuneiform,
        0x12400, 0x1246E, (int) UnicodeScript.Cuneiform,
        0x12470, 0x12474, (int) UnicodeScript.Cuneiform,
        0x12480, 0x12543, (int) UnicodeScript.Cuneiform,
        0x13000, 0x1342E, (int) UnicodeScript.Egyptian_Hieroglyphs,
        0x13430, 0x13438, (int) UnicodeScript.Egyptian_Hieroglyphs,
        0x14400, 0x14646, (int) UnicodeScript.Anatolian_Hieroglyphs,
        0x16800, 0x16A38, (int) UnicodeScript.Bamum,
        0x16A40, 0x16A5E, (int) UnicodeScript.Mro,
        0x16A60, 0x16A69, (int) UnicodeScript.Mro,
        0x16A6E, 0x16A6F, (int) UnicodeScript.Mro,
        0x16AD0, 0x16AED, (int) UnicodeScript.Bassa_Vah,
        0x16AF0, 0x16AF5, (int) UnicodeScript.Bassa_Vah,
        0x16B00, 0x16B45, (int) UnicodeScript.Pahawh_Hmong,
        0x16B50, 0x16B59, (int) UnicodeScript.Pahawh_Hmong,
        0x16B5B, 0x16B61, (int) UnicodeScript.Pahawh_Hmong,
        0x16B63, 0x16B77, (int) UnicodeScript.Pahawh_Hmong,
        0x16B7D, 0x16B8F, (int) UnicodeScript.Pahawh_Hmong,
        0x16E40, 0x16E9A, (int) UnicodeScript.Medefaidrin,
        0x16F00, 0x16F4A, (int) UnicodeScript.Miao,
        0x16F4F, 0x16F87, (int) UnicodeScript.Miao,
        0x16F8F, 0x16F9F, (int) UnicodeScript.Miao,
        0x16FE0, 0x16FE0, (int) UnicodeScript.Tangut,
        0x16FE1, 0x16FE1, (int) UnicodeScript.Nushu,
        0x16FE2, 0x16FE3, (int) UnicodeScript.Common,
        0x16FE4, 0x16FE4, (int) UnicodeScript.Khitan_Small_Script,
        0x16FF0, 0x16FF1, (int) UnicodeScript.Han,
        0x17000, 0x187F7, (int) UnicodeScript.Tangut,
        0x18800, 0x18AFF, (int) UnicodeScript.Tangut,
        0x18B00, 0x18CD5, (int) UnicodeScript.Khitan_Small_Script,
        0x18D00, 0x18D08, (int) UnicodeScript.Tangut,
        0x1B000, 0x1B000, (int) UnicodeScript.Katakana,
        0x1B001, 0x1B11E, (int) UnicodeScript.Hiragana,
        0x1B150, 0x1B152, (int) UnicodeScript.Hiragana,
        0x1B164, 0x1B167, (int) UnicodeScript.Katakana,
        0x1B170, 0x1B2FB, (int) UnicodeScript.Nushu,
        0x1BC00, 0x1BC6A, (int) UnicodeScript.Duployan,
        0x1BC70, 0x1BC7C, (int) UnicodeScript.Duployan,
        0x1BC80, 0x1BC88, (int) UnicodeScript.Duployan,
        0x1BC90, 0x1BC99, (int) UnicodeScript.Duployan,
        0x1BC9C, 0x1BC9F, (int) UnicodeScript.Duployan,
        0x1BCA0, 0x1BCA3, (int) UnicodeScript.Common,
        0x1D000, 0x1D0F5, (int) UnicodeScript.Common,
        0x1D100, 0x1D126, (int) UnicodeScript.Common,
        0x1D129, 0x1D166, (int) UnicodeScript.Common,
        0x1D167, 0x1D169, (int) UnicodeScript.Inherited,
        0x1D16A, 0x1D17A, (int) UnicodeScript.Common,
        0x1D17B, 0x1D182, (int) UnicodeScript.Inherited,
        0x1D183, 0x1D184, (int) UnicodeScript.Common,
        0x1D185, 0x1D18B, (int) UnicodeScript.Inherited,
        0x1D18C, 0x1D1A9, (int) UnicodeScript.Common,
        0x1D1AA, 0x1D1AD, (int) UnicodeScript.Inherited,
        0x1D1AE, 0x1D1E8, (int) UnicodeScript.Common,
        0x1D200, 0x1D245, (int) UnicodeScript.Greek,
        0x1D2E0, 0x1D2F3, (int) UnicodeScript.Common,
        0x1D300, 0x1D356, (int) UnicodeScript.Common,
        0x1D360, 0x1D378, (int) UnicodeScript.Common,
        0x1D400, 0x1D454, (int) UnicodeScript.Common,
        0x1D456, 0x1D49C, (int) UnicodeScript.Common,
        0x1D49E, 0x1D49F, (int) UnicodeScript.Common,
        0x1D4A2, 0x1D4A2, (int) UnicodeScript.Common,
        0x1D4A5, 0x1D4A6, (int) UnicodeScript.Common,
        0x1D4A9, 0x1D4AC, (int) UnicodeScript.Common,
        0x1D4AE, 0x1D4B9, (int) UnicodeScript.Common,
        0x1D4BB, 0x1D4BB, (int) UnicodeScript.Common,
        0x1D4BD, 0x1D4C3, (int) UnicodeScript.Common,
        0x1D4C5, 0x1D505, (int) UnicodeScript.Common,
        0x1D507, 0x1D50A, (int) UnicodeScript.Common,
        0x1D50D, 0x1D514, (int) UnicodeScript.Common,
        0x1D516, 0x1D51C, (int) UnicodeScript.Common,
        0x1D51E, 0x1D539, (int) UnicodeScript.Common,
        0x1D53B, 0x1D53E, (int) UnicodeScript.Common,
        0x1D540, 0x1D544, (int) UnicodeScript.Common,
        0x1D546, 0x1D546, (int) UnicodeScript.Common,
        0x1D54A, 0x1D550, (int) UnicodeScript.Common,
        0x1D552, 0x1D6A5, (int) UnicodeScript.Common,
        0x1D6A8, 0x1D7CB, (int) UnicodeScript.Common,
        0x1D7CE, 0x1D7FF, (int) UnicodeScript.Common,
        0x1D800, 0x1DA8B, (int) UnicodeScript.SignWriting,
        0x1DA9B, 0x1DA9F, (int) UnicodeScript.SignWriting,
        0x1DAA1, 0x1DAAF, (int) UnicodeScript.SignWriting,
        0x1E000, 0x1E006, (int) UnicodeScript.Glagolitic,
        0x1E008, 0x1E018, (int) UnicodeScript.Glagolitic,
        0x1E01B, 0x1E021, (int) UnicodeScript.Glagolitic,
        0x1E023, 0x1E024, (int) UnicodeScript.Glagolitic,
        0x1E026, 0x1E02A, (int) UnicodeScript.Glagolitic,
        0x1E100, 0x1E12C, (int) UnicodeScript.Nyiakeng_Puachue_Hmong,
        0x1E130, 0x1E13D, (int) UnicodeScript.Nyiakeng_Puachue_Hmong,
        0x1E140, 0x1E149, (int) UnicodeScript.Nyiakeng_Puachue_Hmong,
        0x1E14E, 0x1E14F, (int) UnicodeScript.Nyiakeng_Puachue_Hmong,
        0x1E2C0, 0x1E2F9, (int) UnicodeScript.Wancho,
        0x1E2FF, 0x1E2FF, (int) UnicodeScript.Wancho,
        0x1E800, 0x1E8C4, (int) UnicodeScript.Mende_Kikakui,
        0x1E8C7, 0x1E8D6, (int) UnicodeScript.Mende_Kikakui,
        0x1E900, 0x1E94B, (int) UnicodeScript.Adlam,
        0x1E950, 0x1E959, (int) UnicodeScript.Adlam,
        0x1E95E, 0x1E95F, (int) UnicodeScript.Adlam,
        0x1EC71, 0x1ECB4, (int) UnicodeScript.Common,
        0x1ED01, 0x1ED3D, (int) UnicodeScript.Common,
        0x1EE00, 0x1EE03, (int) UnicodeScript.Arabic,
        0x1EE05, 0x1EE1F, (int) UnicodeScript.Arabic,
        0x1EE21, 0x1EE22, (int) UnicodeScript.Arabic,
        0x1EE24, 0x1EE24, (int) UnicodeScript.Arabic,
        0x1EE27, 0x1EE27, (int) UnicodeScript.Arabic,
        0x1EE29, 0x1EE32, (int) UnicodeScript.Arabic,
        0x1EE34, 0x1EE37, (int) UnicodeScript.Arabic,
        0x1EE39, 0x1EE39, (int) UnicodeScript.Arabic,
        0x1EE3B, 0x1EE3B, (int) UnicodeScript.Arabic,
        0x1EE42, 0x1EE42, (int) UnicodeScript.Arabic,
        0x1EE47, 0x1EE47, (int) UnicodeScript.Arabic,
        0x1EE49, 0x1EE49, (int) UnicodeScript.Arabic,
        0x1EE4B, 0x1EE4B, (int) UnicodeScript.Arabic,
        0x1EE4D, 0x1EE4F, (int) UnicodeScript.Arabic,
        0x1EE51, 0x1EE52, (int) UnicodeScript.Arabic,
        0x1EE54, 0x1EE54, (int) UnicodeScript.Arabic,
        0x1EE57, 0x1EE57, (int) UnicodeScript.Arabic,
        0x1EE59, 0x1EE59, (int) UnicodeScript.Arabic,
        0x1EE5B, 0x1EE5B, (int) UnicodeScript.Arabic,
        0x1EE5D, 0x1EE5D, (int) UnicodeScript.Arabic,
        0x1EE5F, 0x1EE5F, (int) UnicodeScript.Arabic,
        0x1EE61, 0x1EE62, (int) UnicodeScript.Arabic,
        0x1EE64, 0x1EE64, (int) UnicodeScript.Arabic,
        0x1EE67, 0x1EE6A, (int) UnicodeScript.Arabic,
        0x1EE6C, 0x1EE72, (int) UnicodeScript.Arabic,
        0x1EE74, 0x1EE77, (int) UnicodeScript.Arabic,
        0x1EE79, 0x1EE7C, (int) UnicodeScript.Arabic,
        0x1EE7E, 0x1EE7E, (int) UnicodeScript.Arabic,
        0x1EE80, 0x1EE89, (int) UnicodeScript.Arabic,
        0x1EE8B, 0x1EE9B, (int) UnicodeScript.Arabic,
        0x1EEA1, 0x1EEA3, (int) UnicodeScript.Arabic,
        0x1EEA5, 0x1EEA9, (int) UnicodeScript.Arabic,
        0x1EEAB, 0x1EEBB, (int) UnicodeScript.Arabic,
        0x1EEF0, 0x1EEF1, (int) UnicodeScript.Arabic,
        0x1F000, 0x1F02B, (int) UnicodeScript.Common,
        0x1F030, 0x1F093, (int) UnicodeScript.Common,
        0x1F0A0, 0x1F0AE, (int) UnicodeScript.Common,
        0x1F0B1, 0x1F0BF, (int) UnicodeScript.Common,
        0x1F0C1, 0x1F0CF, (int) UnicodeScript.Common,
        0x1F0D1, 0x1F0F5, (int) UnicodeScript.Common,
        0x1F100, 0x1F1AD, (int) UnicodeScript.Common,
        0x1F1E6, 0x1F1FF, (int) UnicodeScript.Common,
        0x1F200, 0x1F200, (int) UnicodeScript.Hiragana,
        0x1F201, 0x1F202, (int) UnicodeScript.Common,
        0x1F210, 0x1F23B, (int) UnicodeScript.Common,
        0x1F240, 0x1F248, (int) UnicodeScript.Common,
        0x1F250, 0x1F251, (int) UnicodeScript.Common,
        0x1F260, 0x1F265, (int) UnicodeScript.Common,
        0x1F300, 0x1F6D7, (int) UnicodeScript.Common,
        0x1F6E0, 0x1F6EC, (int) UnicodeScript.Common,
        0x1F6F0, 0x1F6FC, (int) UnicodeScript.Common,
        0x1F700, 0x1F773, (int) UnicodeScript.Common,
        0x1F780, 0x1F7D8, (int) UnicodeScript.Common,
        0x1F7E0, 0x1F7EB, (int) UnicodeScript.Common,
        0x1F800, 0x1F80B, (int) UnicodeScript.Common,
        0x1F810, 0x1F847, (int) UnicodeScript.Common,
        0x1F850, 0x1F859, (int) UnicodeScript.Common,
        0x1F860, 0x1F887, (int) UnicodeScript.Common,
        0x1F890, 0x1F8AD, (int) UnicodeScript.Common,
        0x1F8B0, 0x1F8B1, (int) UnicodeScript.Common,
        0x1F900, 0x1F978, (int) UnicodeScript.Common,
        0x1F97A, 0x1F9CB, (int) UnicodeScript.Common,
        0x1F9CD, 0x1FA53, (int) UnicodeScript.Common,
        0x1FA60, 0x1FA6D, (int) UnicodeScript.Common,
        0x1FA70, 0x1FA74, (int) UnicodeScript.Common,
        0x1FA78, 0x1FA7A, (int) UnicodeScript.Common,
        0x1FA80, 0x1FA86, (int) UnicodeScript.Common,
        0x1FA90, 0x1FAA8, (int) UnicodeScript.Common,
        0x1FAB0, 0x1FAB6, (int) UnicodeScript.Common,
        0x1FAC0, 0x1FAC2, (int) UnicodeScript.Common,
        0x1FAD0, 0x1FAD6, (int) UnicodeScript.Common,
        0x1FB00, 0x1FB92, (int) UnicodeScript.Common,
        0x1FB94, 0x1FBCA, (int) UnicodeScript.Common,
        0x1FBF0, 0x1FBF9, (int) UnicodeScript.Common,
        0x20000, 0x2A6DD, (int) UnicodeScript.Han,
        0x2A700, 0x2B734, (int) UnicodeScript.Han,
        0x2B740, 0x2B81D, (int) UnicodeScript.Han,
        0x2B820, 0x2CEA1, (int) UnicodeScript.Han,
        0x2CEB0, 0x2EBE0, (int) UnicodeScript.Han,
        0x2F800, 0x2FA1D, (int) UnicodeScript.Han,
        0x30000, 0x3134A, (int) UnicodeScript.Han,
        0xE0001, 0xE0001, (int) UnicodeScript.Common,
        0xE0020, 0xE007F, (int) UnicodeScript.Common,
    };

    /// <summary>
    /// Maps each script to its shaping level. It is created with an initial capacity of 180, so the
    /// 158 entries that the static constructor adds fit without the dictionary having to grow.
    /// Static field initializers run before the static constructor body, which is why this
    /// dictionary already exists when the Add calls execute. Only GetShapingLevel reads it after
    /// that. A script with no entry is not an error: it yields ScriptShapingLevel.Unknown.
    /// </summary>
    private static Dictionary<UnicodeScript, ScriptShapingLevel> ScriptShapingLevels =
        new Dictionary<UnicodeScript, ScriptShapingLevel>(180);

    /// <summary>
    /// Fills ScriptShapingLevels once, the first time the class is touched, so the map is complete
    /// before any method can read it. Dictionary.Add throws ArgumentException on a repeated key. An
    /// exception inside a static constructor surfaces as TypeInitializationException and leaves the
    /// whole class unusable for the rest of the process, so each script may appear in at most one
    /// Add below. The order of the Add calls has no effect on lookups, because the dictionary is
    /// keyed, not ordered.
    /// </summary>
    static ScriptShapingTable()
    {
        // Common is given None. In ScriptRanges, Common covers ASCII controls, digits, punctuation
        // and space (0x0000 to 0x0040, among other ranges). A string made only of such characters
        // comes back from DetectScript as Common and so gets None here.
        ScriptShapingLevels.Add(UnicodeScript.Common, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Latin, ScriptShapingLevel.Minimum);
        // Han gets None. The records 0x4E00 to 0x9FFC, 0x3400 to 0x4DBF and the supplementary
        // blocks from 0x20000 upward all map to Han, so ideographic text reaches this entry
        // whether or not its code points need surrogate pairs.
        ScriptShapingLevels.Add(UnicodeScript.Han, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Cyrillic, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Hiragana, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Katakana, ScriptShapingLevel.None);
        // Katakana_Or_Hiragana has a level here, but no record in ScriptRanges carries that value,
        // so neither LookupScript nor DetectScript ever produces it. It can only arrive from a
        // caller that already holds it. IsKana also counts it as kana.
        ScriptShapingLevels.Add(UnicodeScript.Katakana_Or_Hiragana, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Thai, ScriptShapingLevel.Minimum);
        // Arabic is Full, while Hebrew, a few entries below, is None. IsArabicOrHebrew therefore
        // groups two scripts that this table treats differently. Code that chooses how to shape
        // must ask GetShapingLevel rather than infer the level from that predicate.
        ScriptShapingLevels.Add(UnicodeScript.Arabic, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Hangul, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Devanagari, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Greek, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Hebrew, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Tamil, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Kannada, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Georgian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Malayalam, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Telugu, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Armenian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Myanmar, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Gujarati, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Bengali, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Gurmukhi, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Lao, ScriptShapingLevel.Full);
        // Inherited is the only neutral script given Minimum instead of None. Combining marks such
        // as U+0300 to U+036F therefore report a different level from the Common punctuation and
        // digits around them, even though IsNeutralScript treats both scripts alike.
        ScriptShapingLevels.Add(UnicodeScript.Inherited, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Khmer, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Tibetan, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Sinhala, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Ethiopic, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Thaana, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Oriya, ScriptShapingLevel.Full);
        // Unknown is given None. LookupScript returns UnicodeScript.Unknown for any code point
        // outside every record, such as 0x0378 or a lone surrogate 0xD800, so those arrive here as
        // None. ScriptShapingLevel.Unknown, by contrast, comes only from a script value that has
        // no entry in this dictionary.
        ScriptShapingLevels.Add(UnicodeScript.Unknown, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Canadian_Aboriginal, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Syriac, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Bopomofo, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Nko, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Cherokee, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Yi, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Samaritan, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Coptic, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Mongolian, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Glagolitic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Vai, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Balinese, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Tifinagh, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Bamum, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Batak, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Cham, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Javanese, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Kayah_Li, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Lepcha, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Limbu, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Lisu, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Mandaic, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Meetei_Mayek, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.New_Tai_Lue, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Ol_Chiki, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Saurashtra, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Sundanese, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Syloti_Nagri, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Tai_Le, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Tai_Tham, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Tai_Viet, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Avestan, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Brahmi, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Buginese, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Buhid, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Carian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Cuneiform, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Cypriot, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Deseret, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Egyptian_Hieroglyphs, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Gothic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Hanunoo, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Imperial_Aramaic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Inscriptional_Pahlavi, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Inscriptional_Parthian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Kaithi, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Kharoshthi, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Linear_B, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Lycian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Lydian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Ogham, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_Italic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_Persian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_South_Arabian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_Turkic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Osmanya, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Phags_Pa, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Phoenician, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Rejang, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Runic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Shavian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Tagalog, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Tagbanwa, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Ugaritic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Chakma, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Meroitic_Cursive, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Meroitic_Hieroglyphs, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Miao, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Sharada, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Sora_Sompeng, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Takri, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Braille, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Caucasian_Albanian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Bassa_Vah, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Duployan, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Elbasan, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Grantha, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Pahawh_Hmong, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Khojki, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Linear_A, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Mahajani, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Manichaean, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Mende_Kikakui, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Modi, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Mro, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_North_Arabian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Nabataean, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Palmyrene, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Pau_Cin_Hau, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_Permic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Psalter_Pahlavi, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Siddham, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Khudawadi, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Tirhuta, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Warang_Citi, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Ahom, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Anatolian_Hieroglyphs, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Hatran, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Multani, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_Hungarian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.SignWriting, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Adlam, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Bhaiksuki, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Marchen, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Osage, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Tangut, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Newa, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Masaram_Gondi, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Nushu, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Soyombo, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Zanabazar_Square, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Dogra, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Gunjala_Gondi, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Hanifi_Rohingya, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Makasar, ScriptShapingLevel.Minimum);
        ScriptShapingLevels.Add(UnicodeScript.Medefaidrin, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Old_Sogdian, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Sogdian, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Elymaic, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Nyiakeng_Puachue_Hmong, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Nandinagari, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Wancho, ScriptShapingLevel.None);
        ScriptShapingLevels.Add(UnicodeScript.Chorasmian, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Dives_Akuru, ScriptShapingLevel.Full);
        ScriptShapingLevels.Add(UnicodeScript.Khitan_Small_Script, ScriptShapingLevel.None);
        // Last entry of the map. A script that gains records in ScriptRanges also needs an Add
        // here. Without one, LookupScript still identifies the script, but GetShapingLevel reports
        // ScriptShapingLevel.Unknown for it instead of a real level.
        ScriptShapingLevels.Add(UnicodeScript.Yezidi, ScriptShapingLevel.None);
    }

    /// <summary>
    /// Check if the given script is neutral (Common, Inherited, Unknown) script.
    /// </summary>
    internal static bool IsNeutralScript(UnicodeScript script)
    {
        // Common, Inherited and Unknown are the three values treated as carrying no script of
        // their own, and DetectScript skips code points in them while looking for a string's
        // script. Including Unknown means unassigned code points, which LookupScript reports as
        // Unknown, never decide what script a string has.
        return (script == UnicodeScript.Common || script == UnicodeScript.Inherited ||
                script == UnicodeScript.Unknown);
    }

    /// <summary>
    /// Check if the given script is non-neutral (non-Common, non-Inherited, non-Unknown) script.
    /// </summary>
    internal static bool IsNotNeutralScript(UnicodeScript script)
    {
        // Plain negation of IsNeutralScript. Any value other than those three counts as
        // non-neutral, including Katakana_Or_Hiragana and any enum value that has no entry in
        // ScriptShapingLevels.
        return (!IsNeutralScript(script));
    }

    /// <summary>
    /// Check if the given script is inherited script.
    /// </summary>
    internal static bool IsInheritedScript(UnicodeScript script)
    {
        // Only Inherited matches. Common and Unknown return false here, although IsNeutralScript
        // groups all three together.
        return script == UnicodeScript.Inherited;
    }

    /// <summary>
    /// Check if the given script is Arabic or Hebrew.
    /// </summary>
    internal static bool IsArabicOrHebrew(UnicodeScript script)
    {
        // Exact comparison against two values. Every other value returns false, the neutral ones
        // included, so a string detected as Common is neither Arabic nor Hebrew by this test.
        return script == UnicodeScript.Arabic || script == UnicodeScript.Hebrew;
    }

    /// <summary>
    /// Check if the given script is a non-neutral script other than Arabic and Hebrew.
    /// </summary>
    internal static bool IsLtrScript(UnicodeScript script)
    {
        // True for any non-neutral script except Arabic and Hebrew. Latin, Han and Thai give true;
        // Common, Inherited, Unknown and Hebrew give false. A neutral script is neither accepted
        // here nor matched by IsArabicOrHebrew, so both predicates can be false for the same
        // value, and callers need a separate path for neutral text.
        return IsNotNeutralScript(script) && !IsArabicOrHebrew(script);
    }

    /// <summary>
    /// Check if the given script is Korean script Hangul.
    /// </summary>
    internal static bool IsHangul(UnicodeScript script)
    {
        // A single comparison. Several Hangul records in ScriptRanges map to this one value: the
        // jamo at 0x1100 to 0x11FF, the syllables at 0xAC00 to 0xD7A3, and the half-width forms
        // from 0xFFA0. So the test holds for any of them.
        return script == UnicodeScript.Hangul;
    }

    /// <summary>
    /// Check if the given script is Japanese syllabaries.
    /// </summary>
    internal static bool IsKana(UnicodeScript script)
    {
        // Accepts Hiragana, Katakana and the combined Katakana_Or_Hiragana value. Code points
        // 0x30FB and 0x30FC, which sit between the Katakana records, are Common in ScriptRanges
        // and so do not count as kana by this test.
        return script == UnicodeScript.Katakana || script == UnicodeScript.Hiragana ||
               script == UnicodeScript.Katakana_Or_Hiragana;
    }

    /// <summary>
    /// Check if the given script is Han, Bopomofo, Phags-pa or Nushu.
    /// </summary>
    internal static bool IsVerticalScript(UnicodeScript script)
    {
        // True for exactly four scripts. Kana and Hangul are not among them, so
        // IsVerticalScript(UnicodeScript.Hiragana) is false even though
        // IsKana(UnicodeScript.Hiragana) is true.
        return script == UnicodeScript.Han || script == UnicodeScript.Bopomofo ||
               script == UnicodeScript.Phags_Pa || script == UnicodeScript.Nushu;
    }

    /// <summary>
    /// Gets the script of a text: the first non-neutral script of its characters,
    /// otherwise the script of its first character.
    /// </summary>
    /// <param name="ch">Text to test.</param>
    /// <returns>Text's UnicodeScript.</returns>
    internal static UnicodeScript DetectScript(string ch)
    {
        // The loop walks full code points: a surrogate pair is joined into one supplementary
        // code point and both halves are stepped over, so a string holding only a supplementary
        // Han character plus "a" reports Han.
        for (int i = 0; i < ch.Length; i++)
        {
            // char.IsSurrogatePair(ch, i) is false at the last index and for an unpaired
            // surrogate, so such a char is looked up by its own value. For a valid pair, i++ hands
            // the high surrogate's index to ConvertToUtf32 and only then advances i; the loop's
            // own i++ then moves past the low surrogate. For a pair followed by 'a', the first
            // pass reads index 0 and leaves i at 1, and the next pass starts at 2.
            int codePoint = char.IsSurrogatePair(ch, i) ? char.ConvertToUtf32(ch, i++) : ch[i];
            // An unpaired surrogate such as 0xD800 falls in no record, so it comes back as Unknown
            // and is skipped as neutral. For U+0301 followed by 'e', the accent is Inherited and
            // is skipped, and the result is Latin from the 'e'.
            UnicodeScript scriptOfCodePoint = LookupScript(codePoint);
            // The first non-neutral code point decides the result, whatever follows it. For 'a'
            // followed by Cyrillic letters the answer is Latin, because the loop returns before
            // reading the rest. Leading digits, spaces or marks do not stop the search.
            if (IsNotNeutralScript(scriptOfCodePoint))
                return scriptOfCodePoint;
        }

        // Callers must pass a non-empty string. With an empty string the loop above does nothing,
        // and indexing the first char throws IndexOutOfRangeException. When every char is neutral,
        // the script of the first code point is returned, so text made only of Inherited marks
        // reports Inherited even if a Common char follows it.
        return LookupScript(ch.Length > 1 && char.IsSurrogatePair(ch, 0) ? char.ConvertToUtf32(ch, 0) : ch[0]);
    }

    /// <summary>
    /// Gets a script of a code point value.
    /// </summary>
    /// <param name="cp">Code point to test.</param>
    /// <returns>Code point's UnicodeScript.</returns>
    internal static UnicodeScript LookupScript(int cp)
    {
        // Number of three-int records. Integer division drops a trailing one or two values, so a
        // partial record at the end of the array is never searched.
        int numRanges = ScriptRanges.Length/3;

        // left and right are inclusive record indexes, not array indexes. The array position of
        // record r is r * 3, and the First, Last and Script accessors apply that scaling.
        int left = 0;
        // Inclusive upper record index. For an empty array it starts at -1, which the right < left
        // check turns into Unknown on the first pass.
        int right = numRanges - 1;
        
        // The loop has no exit condition of its own, and every way out is one of the returns
        // below. Each pass that does not return moves left up, or right down, by at least one
        // record, so the search always ends.
        while (true)
        {
            // With sorted, non-overlapping records, the gap checks below return before left and
            // right can cross, so in practice this branch handles the empty table. It remains the
            // general stopping case for the search.
            if (right < left)
            {
                return UnicodeScript.Unknown;
            }

            // Computed as left plus half the distance, rather than (left + right) / 2, the usual
            // way to keep the sum from overflowing int. With left 0 and right 9, mid is 4; with
            // left 5 and right 9, mid is 7.
            int mid = left + (right - left)/2;

            // Both bounds are inclusive. Record 1 spans 0x0041 to 0x005A, so 'A' and 'Z' both
            // match it and resolve to Latin, while 0x0040 falls in record 0 and is Common.
            if ((cp >= First(mid)) && (cp <= Last(mid)))
            {
                // The stored int is cast back to UnicodeScript without checking that it names a
                // defined member. The table's entries are written as casts of enum members, so the
                // round trip returns the same value.
                return Script(mid);
            }

            // cp is below the middle record, so it lies either in the gap just before that record
            // or inside some record further left.
            if (cp < First(mid))
            {
                // Records are sorted, so a cp above the previous record's last value but below
                // this record's first lies in no record, and the search ends at once. For 0x0378
                // with mid on the record starting at 0x037A, Last(mid - 1) is 0x0377, so the
                // result is Unknown. The mid == 0 test comes first, so Last(-1), which would read
                // index -2 and throw, is never evaluated. A negative cp also ends here.
                if (mid == 0 || cp > Last(mid - 1))
                {
                    // Unknown is one of the neutral scripts, so DetectScript skips such a code
                    // point and keeps scanning rather than treating it as the text's script.
                    return UnicodeScript.Unknown;
                }

                // cp is at or below Last(mid - 1), so it can only lie in a lower record. The next
                // pass keeps cp <= Last(right).
                right = mid - 1;
            }
            else if (cp > Last(mid))
            {
                // Mirror of the gap check above, for the space after the middle record. The mid ==
                // numRanges - 1 test keeps First(mid + 1) from reading past the end of the array.
                // It also makes any cp above the last record's bound, 0xE007F, return Unknown;
                // 0xE0080 and 0x10FFFF both end this way.
                if (mid == numRanges - 1 || cp < First(mid + 1))
                {
                    // Returned for code points in the gap after the middle record, or above the
                    // final record, such as the code points between 0xE0001 and 0xE0020.
                    return UnicodeScript.Unknown;
                }

                // cp is at or above First(mid + 1), so the next pass searches the upper records,
                // starting with that one.
                left = mid + 1;
            }
        }
    }

    /// <summary>
    /// Lower bound of record i, read from index i * 3; record 1 gives index 3, which holds 0x0041.
    /// There is no bounds check, so i must lie between 0 and numRanges - 1. LookupScript keeps it
    /// there with its mid == 0 and mid == numRanges - 1 guards.
    /// </summary>
    private static int First(int i)
    {
        return ScriptRanges[i * 3 + ScrFirst];
    }

    /// <summary>
    /// Inclusive upper bound of record i, read from index i * 3 + 1; record 1 gives index 4, which
    /// holds 0x005A. Like First, it relies on the caller keeping i in range.
    /// </summary>
    private static int Last(int i)
    {
        return ScriptRanges[i * 3 + ScrLast];
    }

    /// <summary>
    /// Script of record i, read from index i * 3 + 2 and cast from the int the table stores; record
    /// 1 yields UnicodeScript.Latin.
    /// </summary>
    private static UnicodeScript Script(int i)
    {
        return (UnicodeScript)ScriptRanges[i * 3 + ScrScript];
    }

    /// <summary>
    /// Get the script shaping level for the given script.
    /// </summary>
    internal static ScriptShapingLevel GetShapingLevel(UnicodeScript script)
    {
        // Holds the looked-up level. TryGetValue sets it to the enum's default when the key is
        // missing, and the branch below then replaces that.
        ScriptShapingLevel result;
        // TryGetValue avoids the KeyNotFoundException that the dictionary indexer throws for an
        // absent key, so an unlisted script is not an error here.
        if (!ScriptShapingLevels.TryGetValue(script, out result))
        {
            // A script with no entry yields ScriptShapingLevel.Unknown, which is distinct from
            // None. A script listed as None, such as Han or Greek, or UnicodeScript.Unknown
            // itself, never reaches this assignment.
            result = ScriptShapingLevel.Unknown;
        }

        // Either the mapped level or ScriptShapingLevel.Unknown. The method has no other outcome
        // and never throws for a script value.
        return result;
    }
}
