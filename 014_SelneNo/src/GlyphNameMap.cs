/*
 * Turns a glyph name into a char through a fixed lookup table. GetMappingData supplies TagKey
 * entries, each pairing two numeric codes with a name from StringTable. The constructor indexes
 * each entry under itself in a dictionary. ParseChar probes that dictionary with a key that
 * carries only the name and returns GetSuffix of the entry that comes back. Each instance builds
 * its own table in the constructor, and after that the table is only read.
 */
using System.Collections.Generic;

/// <summary>
/// Provides utility methods for mapping glyphs into Unicode characters.
/// </summary>
internal sealed class GlyphNameMap : CharParser
{
    /// <summary>
    /// Maps each table entry to itself. The value is the stored entry with both codes filled in,
    /// which a probe key built from a name alone cannot supply. Whether such a probe finds an entry
    /// depends on how TagKey compares and hashes.
    /// </summary>
    private readonly Dictionary<TagKey, TagKey> map;

    /// <summary>
    /// Initializes a new instance of the <see cref="GlyphNameMap"/> class.
    /// </summary>
    public GlyphNameMap()
    {
        // GetMappingData allocates a fresh array on every call, so each instance gets its own
        // entries rather than sharing one array.
        var mappings = GetMappingData();
        // Sizing the dictionary to the array length lets every Add fit without the dictionary
        // growing partway through.
        var lookup = new Dictionary<TagKey, TagKey>(mappings.Length);
        // Rows are added in array order. For a dictionary the order does not change the result of
        // a lookup.
        foreach (var mapping in mappings)
        {
            // Unlike the indexer, Add throws ArgumentException when two entries compare equal as
            // keys. A table containing such a pair makes the constructor fail instead of silently
            // keeping one of them.
            lookup.Add(mapping, mapping);
        }

        // Assigned only after every entry has been added. If an Add throws, the constructor fails
        // and no instance is produced.
        map = lookup;
    }

    /// <summary>
    /// Gets the Unicode code point of a character from a glyph name.
    /// </summary>
    /// <param name="glyph">
    /// A character represented by the <see cref="string"/>.
    /// </param>
    /// <returns>
    /// The character for the glyph name.
    /// </returns>
    public override char ParseChar(string glyph)
    {
        // Probe key: both numeric codes are 0, and the name is the only part supplied by the
        // caller.
        var key = new TagKey(0, 0, glyph);

        // Needs no initial value, because TryGetValue always assigns its out argument.
        TagKey mapping;
        // The bool result of TryGetValue is not checked. On a miss, mapping keeps the default
        // TagKey value, and GetSuffix is then called on that value.
        map.TryGetValue(key, out mapping);

        // The returned char is whatever GetSuffix reads from the entry found by the lookup.
        return mapping.GetSuffix();
    }

    /// <summary>
    /// Builds the table that the constructor consumes. Each row is TagKey(first code, second code,
    /// name), with the name taken from StringTable.
    /// </summary>
    private static TagKey[] GetMappingData()
    {
        // Rows come in two groups, marked by the inline comments. In the first group the first
        // code is 0x0000, and the second code takes values such as 0x00B0 or 0x2212. In the second
        // group the first code is a byte from 0x20 to 0xFB. From 0x20 to 0x7E the second code
        // equals it (0x41 has 0x0041). Above that range they differ: 0xA4 carries 0x2044, and 0xAE
        // carries 0xFB01. Some bytes, such as 0xB0, 0xB5 and 0xBE, have no row. Second codes can
        // repeat, as 0x0027 does for 0x27 and 0xA9.
        return new[]
        {
            // Glyphs without a single-byte code:
            new TagKey(0x0000, 0x208D, StringTable.GetString(1523044311)),
            new TagKey(0x0000, 0x207D, StringTable.GetString(1523043639)),
            new TagKey(0x0000, 0x208E, StringTable.GetString(1523044303)),
            new TagKey(0x0000, 0x207E, StringTable.GetString(1523043631)),
            new TagKey(0x0000, 0x00B0, StringTable.GetString(1523046032)),
            new TagKey(0x0000, 0x00A9, StringTable.GetString(1523044635)),
            new TagKey(0x0000, 0x00AE, StringTable.GetString(1523044689)),
            new TagKey(0x0000, 0x00B1, StringTable.GetString(1523048851)),
            new TagKey(0x0000, 0x00F7, StringTable.GetString(1523046077)),
            new TagKey(0x0000, 0x00D7, StringTable.GetString(1523044670)),
            new TagKey(0x0000, 0x00AC, StringTable.GetString(1523045933)),
            new TagKey(0x0000, 0x00A6, StringTable.GetString(1523046048)),
            new TagKey(0x0000, 0x2212, StringTable.GetString(1523044672)),
            new TagKey(0x0000, 0x20AC, StringTable.GetString(1522799249)),
            new TagKey(0x0000, 0x2080, StringTable.GetString(1523043274)),
            new TagKey(0x0000, 0x2070, StringTable.GetString(1523043148)),
            new TagKey(0x0000, 0x2081, StringTable.GetString(1523043239)),
            new TagKey(0x0000, 0x00B9, StringTable.GetString(1523045939)),
            new TagKey(0x0000, 0x00BD, StringTable.GetString(1523046137)),
            new TagKey(0x0000, 0x00BC, StringTable.GetString(1523046082)),
            new TagKey(0x0000, 0x2082, StringTable.GetString(1523043217)),
            new TagKey(0x0000, 0x00B2, StringTable.GetString(1523044711)),
            new TagKey(0x0000, 0x2083, StringTable.GetString(1523043203)),
            new TagKey(0x0000, 0x00B3, StringTable.GetString(1523044655)),
            new TagKey(0x0000, 0x00BE, StringTable.GetString(1523046027)),
            new TagKey(0x0000, 0x2084, StringTable.GetString(1523042943)),
            new TagKey(0x0000, 0x2074, StringTable.GetString(1523043129)),
            new TagKey(0x0000, 0x2085, StringTable.GetString(1523042920)),
            new TagKey(0x0000, 0x2075, StringTable.GetString(1523043114)),
            new TagKey(0x0000, 0x2086, StringTable.GetString(1523042885)),
            new TagKey(0x0000, 0x2076, StringTable.GetString(1523043079)),
            new TagKey(0x0000, 0x2087, StringTable.GetString(1523042871)),
            new TagKey(0x0000, 0x2077, StringTable.GetString(1523043313)),
            new TagKey(0x0000, 0x2088, StringTable.GetString(1523042851)),
            new TagKey(0x0000, 0x2078, StringTable.GetString(1523043309)),
            new TagKey(0x0000, 0x2089, StringTable.GetString(1523042847)),
            new TagKey(0x0000, 0x2079, StringTable.GetString(1523043289)),
            new TagKey(0x0000, 0x00E1, StringTable.GetString(1523045206)),
            new TagKey(0x0000, 0x00C1, StringTable.GetString(1523044619)),
            new TagKey(0x0000, 0x00E2, StringTable.GetString(1523045189)),
            new TagKey(0x0000, 0x00C2, StringTable.GetString(1523044862)),
            new TagKey(0x0000, 0x00E4, StringTable.GetString(1523045175)),
            new TagKey(0x0000, 0x00C4, StringTable.GetString(1523044840)),
            new TagKey(0x0000, 0x00E0, StringTable.GetString(1523045159)),
            new TagKey(0x0000, 0x00C0, StringTable.GetString(1523044824)),
            new TagKey(0x0000, 0x00E5, StringTable.GetString(1523045162)),
            new TagKey(0x0000, 0x00C5, StringTable.GetString(1523044815)),
            new TagKey(0x0000, 0x00E3, StringTable.GetString(1523045150)),
            new TagKey(0x0000, 0x00C3, StringTable.GetString(1523044787)),
            new TagKey(0x0000, 0x00E7, StringTable.GetString(1523045133)),
            new TagKey(0x0000, 0x00C7, StringTable.GetString(1523044774)),
            new TagKey(0x0000, 0x0111, StringTable.GetString(1522815487)),
            new TagKey(0x0000, 0x0110, StringTable.GetString(1522815440)),
            new TagKey(0x0000, 0x00F0, StringTable.GetString(1523044660)),
            new TagKey(0x0000, 0x00D0, StringTable.GetString(1523046135)),
            new TagKey(0x0000, 0x00E9, StringTable.GetString(1523045362)),
            new TagKey(0x0000, 0x00C9, StringTable.GetString(1523044759)),
            new TagKey(0x0000, 0x00EA, StringTable.GetString(1523045345)),
            new TagKey(0x0000, 0x00CA, StringTable.GetString(1523044762)),
            new TagKey(0x0000, 0x00EB, StringTable.GetString(1523045331)),
            new TagKey(0x0000, 0x00CB, StringTable.GetString(1523044468)),
            new TagKey(0x0000, 0x00E8, StringTable.GetString(1523045315)),
            new TagKey(0x0000, 0x00C8, StringTable.GetString(1523044452)),
            new TagKey(0x0000, 0x00ED, StringTable.GetString(1523045302)),
            new TagKey(0x0000, 0x00CD, StringTable.GetString(1523044459)),
            new TagKey(0x0000, 0x00EE, StringTable.GetString(1523045285)),
            new TagKey(0x0000, 0x00CE, StringTable.GetString(1523044446)),
            new TagKey(0x0000, 0x00EF, StringTable.GetString(1523045271)),
            new TagKey(0x0000, 0x00CF, StringTable.GetString(1523044424)),
            new TagKey(0x0000, 0x00EC, StringTable.GetString(1523045255)),
            new TagKey(0x0000, 0x00CC, StringTable.GetString(1523044408)),
            new TagKey(0x0000, 0x00F1, StringTable.GetString(1523045258)),
            new TagKey(0x0000, 0x00D1, StringTable.GetString(1523044399)),
            new TagKey(0x0000, 0x00F3, StringTable.GetString(1523044985)),
            new TagKey(0x0000, 0x00D3, StringTable.GetString(1523044370)),
            new TagKey(0x0000, 0x00F4, StringTable.GetString(1523044972)),
            new TagKey(0x0000, 0x00D4, StringTable.GetString(1523044353)),
            new TagKey(0x0000, 0x00F6, StringTable.GetString(1523044958)),
            new TagKey(0x0000, 0x00D6, StringTable.GetString(1523044595)),
            new TagKey(0x0000, 0x00D2, StringTable.GetString(1523044579)),
            new TagKey(0x0000, 0x00F2, StringTable.GetString(1523044942)),
            new TagKey(0x0000, 0x00F5, StringTable.GetString(1523044925)),
            new TagKey(0x0000, 0x00D5, StringTable.GetString(1523044566)),
            new TagKey(0x0000, 0x0161, StringTable.GetString(1523044896)),
            new TagKey(0x0000, 0x0160, StringTable.GetString(1523044549)),
            new TagKey(0x0000, 0x2122, StringTable.GetString(1523045895)),
            new TagKey(0x0000, 0x00FA, StringTable.GetString(1523044887)),
            new TagKey(0x0000, 0x00DA, StringTable.GetString(1523044552)),
            new TagKey(0x0000, 0x00FB, StringTable.GetString(1523044890)),
            new TagKey(0x0000, 0x00DB, StringTable.GetString(1523044543)),
            new TagKey(0x0000, 0x00FC, StringTable.GetString(1523045108)),
            new TagKey(0x0000, 0x00DC, StringTable.GetString(1523044521)),
            new TagKey(0x0000, 0x00F9, StringTable.GetString(1523045092)),
            new TagKey(0x0000, 0x00D9, StringTable.GetString(1523044505)),
            new TagKey(0x0000, 0x00FD, StringTable.GetString(1523045099)),
            new TagKey(0x0000, 0x00DD, StringTable.GetString(1523044492)),
            new TagKey(0x0000, 0x00FF, StringTable.GetString(1523045086)),
            new TagKey(0x0000, 0x0178, StringTable.GetString(1523045235)),
            new TagKey(0x0000, 0x017E, StringTable.GetString(1523045070)),
            new TagKey(0x0000, 0x017D, StringTable.GetString(1523045219)),
            new TagKey(0x0000, 0x00FE, StringTable.GetString(1523046023)),
            new TagKey(0x0000, 0x00DE, StringTable.GetString(1523046110)),
            new TagKey(0x0000, 0x03BC, StringTable.GetString(1523045916)),
            new TagKey(0x0000, 0xF6E5, StringTable.GetString(1523042309)),
            new TagKey(0x0000, 0xF6E6, StringTable.GetString(1523044252)),

            // Glyphs with a single-byte code:
            new TagKey(0x20, 0x0020, StringTable.GetString(1522927368)),
            new TagKey(0x21, 0x0021, StringTable.GetString(1523046827)),
            new TagKey(0x22, 0x0022, StringTable.GetString(1523046814)),
            new TagKey(0x23, 0x0023, StringTable.GetString(1523046799)),
            new TagKey(0x24, 0x0024, StringTable.GetString(1523046526)),
            new TagKey(0x25, 0x0025, StringTable.GetString(1523046509)),
            new TagKey(0x26, 0x0026, StringTable.GetString(1523046483)),
            new TagKey(0x27, 0x0027, StringTable.GetString(1523046467)),
            new TagKey(0x28, 0x0028, StringTable.GetString(1523046450)),
            new TagKey(0x29, 0x0029, StringTable.GetString(1523046434)),
            new TagKey(0x2A, 0x002A, StringTable.GetString(1523046429)),
            new TagKey(0x2B, 0x002B, StringTable.GetString(1523046402)),
            new TagKey(0x2C, 0x002C, StringTable.GetString(1523046647)),
            new TagKey(0x2D, 0x002D, StringTable.GetString(1523046651)),
            new TagKey(0x2E, 0x002E, StringTable.GetString(1523046638)),
            new TagKey(0x2F, 0x002F, StringTable.GetString(1523046621)),
            new TagKey(0x30, 0x0030, StringTable.GetString(1523046593)),
            new TagKey(0x31, 0x0031, StringTable.GetString(1523046602)),
            new TagKey(0x32, 0x0032, StringTable.GetString(1523046588)),
            new TagKey(0x33, 0x0033, StringTable.GetString(1523046566)),
            new TagKey(0x34, 0x0034, StringTable.GetString(1523046570)),
            new TagKey(0x35, 0x0035, StringTable.GetString(1523046559)),
            new TagKey(0x36, 0x0036, StringTable.GetString(1523046528)),
            new TagKey(0x37, 0x0037, StringTable.GetString(1523046538)),
            new TagKey(0x38, 0x0038, StringTable.GetString(1523047294)),
            new TagKey(0x39, 0x0039, StringTable.GetString(1523047266)),
            new TagKey(0x3A, 0x003A, StringTable.GetString(1523047255)),
            new TagKey(0x3B, 0x003B, StringTable.GetString(1523047259)),
            new TagKey(0x3C, 0x003C, StringTable.GetString(1523047243)),
            new TagKey(0x3D, 0x003D, StringTable.GetString(1523047228)),
            new TagKey(0x3E, 0x003E, StringTable.GetString(1523047200)),
            new TagKey(0x3F, 0x003F, StringTable.GetString(1523047190)),
            new TagKey(0x40, 0x0040, StringTable.GetString(1523047175)),
            new TagKey(0x41, 0x0041, StringTable.GetString(1522944367)),
            new TagKey(0x42, 0x0042, StringTable.GetString(1523047182)),
            new TagKey(0x43, 0x0043, StringTable.GetString(1522990473)),
            new TagKey(0x44, 0x0044, StringTable.GetString(1522990303)),
            new TagKey(0x45, 0x0045, StringTable.GetString(1522990208)),
            new TagKey(0x46, 0x0046, StringTable.GetString(1523047414)),
            new TagKey(0x47, 0x0047, StringTable.GetString(1523047422)),
            new TagKey(0x48, 0x0048, StringTable.GetString(1523047398)),
            new TagKey(0x49, 0x0049, StringTable.GetString(1523047406)),
            new TagKey(0x4A, 0x004A, StringTable.GetString(1523047382)),
            new TagKey(0x4B, 0x004B, StringTable.GetString(1523047390)),
            new TagKey(0x4C, 0x004C, StringTable.GetString(1522990768)),
            new TagKey(0x4D, 0x004D, StringTable.GetString(1522989418)),
            new TagKey(0x4E, 0x004E, StringTable.GetString(1522989334)),
            new TagKey(0x4F, 0x004F, StringTable.GetString(1522989174)),
            new TagKey(0x50, 0x0050, StringTable.GetString(1522989155)),
            new TagKey(0x51, 0x0051, StringTable.GetString(1523047366)),
            new TagKey(0x52, 0x0052, StringTable.GetString(1522989294)),
            new TagKey(0x53, 0x0053, StringTable.GetString(1522989216)),
            new TagKey(0x54, 0x0054, StringTable.GetString(1522989827)),
            new TagKey(0x55, 0x0055, StringTable.GetString(1522990079)),
            new TagKey(0x56, 0x0056, StringTable.GetString(1523047374)),
            new TagKey(0x57, 0x0057, StringTable.GetString(1523047350)),
            new TagKey(0x58, 0x0058, StringTable.GetString(1523047358)),
            new TagKey(0x59, 0x0059, StringTable.GetString(1522989671)),
            new TagKey(0x5A, 0x005A, StringTable.GetString(1523047334)),
            new TagKey(0x5B, 0x005B, StringTable.GetString(1523047342)),
            new TagKey(0x5C, 0x005C, StringTable.GetString(1523047320)),
            new TagKey(0x5D, 0x005D, StringTable.GetString(1523047304)),
            new TagKey(0x5E, 0x005E, StringTable.GetString(1523047013)),
            new TagKey(0x5F, 0x005F, StringTable.GetString(1523046999)),
            new TagKey(0x60, 0x0060, StringTable.GetString(1523046982)),
            new TagKey(0x61, 0x0061, StringTable.GetString(1523046966)),
            new TagKey(0x62, 0x0062, StringTable.GetString(1523046974)),
            new TagKey(0x63, 0x0063, StringTable.GetString(1523046950)),
            new TagKey(0x64, 0x0064, StringTable.GetString(1523046958)),
            new TagKey(0x65, 0x0065, StringTable.GetString(1523046934)),
            new TagKey(0x66, 0x0066, StringTable.GetString(1523046942)),
            new TagKey(0x67, 0x0067, StringTable.GetString(1523046918)),
            new TagKey(0x68, 0x0068, StringTable.GetString(1523046926)),
            new TagKey(0x69, 0x0069, StringTable.GetString(1523047158)),
            new TagKey(0x6A, 0x006A, StringTable.GetString(1523047166)),
            new TagKey(0x6B, 0x006B, StringTable.GetString(1522927972)),
            new TagKey(0x6C, 0x006C, StringTable.GetString(1523047142)),
            new TagKey(0x6D, 0x006D, StringTable.GetString(1523047150)),
            new TagKey(0x6E, 0x006E, StringTable.GetString(1523047126)),
            new TagKey(0x6F, 0x006F, StringTable.GetString(1523047134)),
            new TagKey(0x70, 0x0070, StringTable.GetString(1523047110)),
            new TagKey(0x71, 0x0071, StringTable.GetString(1523047118)),
            new TagKey(0x72, 0x0072, StringTable.GetString(1523047094)),
            new TagKey(0x73, 0x0073, StringTable.GetString(1522925827)),
            new TagKey(0x74, 0x0074, StringTable.GetString(1523047102)),
            new TagKey(0x75, 0x0075, StringTable.GetString(1523047078)),
            new TagKey(0x76, 0x0076, StringTable.GetString(1523047086)),
            new TagKey(0x77, 0x0077, StringTable.GetString(1523047062)),
            new TagKey(0x78, 0x0078, StringTable.GetString(1523047070)),
            new TagKey(0x79, 0x0079, StringTable.GetString(1523047046)),
            new TagKey(0x7A, 0x007A, StringTable.GetString(1523047054)),
            new TagKey(0x7B, 0x007B, StringTable.GetString(1523045750)),
            new TagKey(0x7C, 0x007C, StringTable.GetString(1523045734)),
            new TagKey(0x7D, 0x007D, StringTable.GetString(1523045736)),
            new TagKey(0x7E, 0x007E, StringTable.GetString(1523045723)),
            new TagKey(0xA1, 0x00A1, StringTable.GetString(1523045706)),
            new TagKey(0xA2, 0x00A2, StringTable.GetString(1523045669)),
            new TagKey(0xA3, 0x00A3, StringTable.GetString(1523045678)),
            new TagKey(0xA4, 0x2044, StringTable.GetString(1523045663)),
            new TagKey(0xA5, 0x00A5, StringTable.GetString(1523045644)),
            new TagKey(0xA6, 0x0192, StringTable.GetString(1523045878)),
            new TagKey(0xA7, 0x00A7, StringTable.GetString(1523045861)),
            new TagKey(0xA8, 0x00A4, StringTable.GetString(1523045867)),
            new TagKey(0xA9, 0x0027, StringTable.GetString(1523045848)),
            new TagKey(0xAA, 0x201C, StringTable.GetString(1523045834)),
            new TagKey(0xAB, 0x00AB, StringTable.GetString(1523045799)),
            new TagKey(0xAC, 0x2039, StringTable.GetString(1523045779)),
            new TagKey(0xAD, 0x203A, StringTable.GetString(1523045775)),
            new TagKey(0xAE, 0xFB01, StringTable.GetString(1523045498)),
            new TagKey(0xAF, 0xFB02, StringTable.GetString(1523045485)),
            new TagKey(0xB1, 0x2013, StringTable.GetString(1523045460)),
            new TagKey(0xB2, 0x2020, StringTable.GetString(1523045467)),
            new TagKey(0xB3, 0x2021, StringTable.GetString(1523045454)),
            new TagKey(0xB4, 0x00B7, StringTable.GetString(1523045438)),
            new TagKey(0xB6, 0x00B6, StringTable.GetString(1523045397)),
            new TagKey(0xB7, 0x2022, StringTable.GetString(1523045381)),
            new TagKey(0xB8, 0x201A, StringTable.GetString(1523045384)),
            new TagKey(0xB9, 0x201E, StringTable.GetString(1523045607)),
            new TagKey(0xBA, 0x201D, StringTable.GetString(1523045584)),
            new TagKey(0xBB, 0x00BB, StringTable.GetString(1523045580)),
            new TagKey(0xBC, 0x2026, StringTable.GetString(1522999643)),
            new TagKey(0xBD, 0x2030, StringTable.GetString(1523045563)),
            new TagKey(0xBF, 0x00BF, StringTable.GetString(1523045525)),
            new TagKey(0xC1, 0x0060, StringTable.GetString(1523045510)),
            new TagKey(0xC2, 0x00B4, StringTable.GetString(1523045514)),
            new TagKey(0xC3, 0x02C6, StringTable.GetString(1523046270)),
            new TagKey(0xC4, 0x02DC, StringTable.GetString(1523046249)),
            new TagKey(0xC5, 0x00AF, StringTable.GetString(1523046237)),
            new TagKey(0xC6, 0x02D8, StringTable.GetString(1523046208)),
            new TagKey(0xC7, 0x02D9, StringTable.GetString(1523046196)),
            new TagKey(0xC8, 0x00A8, StringTable.GetString(1523046180)),
            new TagKey(0xCA, 0x02DA, StringTable.GetString(1523046165)),
            new TagKey(0xCB, 0x00B8, StringTable.GetString(1523046174)),
            new TagKey(0xCD, 0x02BA, StringTable.GetString(1523046156)),
            new TagKey(0xCE, 0x02DB, StringTable.GetString(1523046393)),
            new TagKey(0xCF, 0x02C7, StringTable.GetString(1523046380)),
            new TagKey(0xD0, 0x2014, StringTable.GetString(1523046352)),
            new TagKey(0xE1, 0x00C6, StringTable.GetString(1523034616)),
            new TagKey(0xE3, 0x00AA, StringTable.GetString(1523046343)),
            new TagKey(0xE8, 0x0141, StringTable.GetString(1523046321)),
            new TagKey(0xE9, 0x00D8, StringTable.GetString(1523046308)),
            new TagKey(0xEA, 0x0152, StringTable.GetString(1523046315)),
            new TagKey(0xEB, 0x00BA, StringTable.GetString(1523046290)),
            new TagKey(0xF1, 0x00E6, StringTable.GetString(1523046287)),
            new TagKey(0xF5, 0x0131, StringTable.GetString(1523046006)),
            new TagKey(0xF8, 0x0142, StringTable.GetString(1523045991)),
            new TagKey(0xF9, 0x00F8, StringTable.GetString(1523045994)),
            new TagKey(0xFA, 0x0153, StringTable.GetString(1523045977)),
            new TagKey(0xFB, 0x00DF, StringTable.GetString(1523045952))
        };
    }
}
