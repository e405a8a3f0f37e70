/*
 * Wraps a TrueTypeFont as an IGlyphSource. For Embedding and Subsetting queries it first gathers
 * the font's table names from two sources in the table directory, trims them, and checks each
 * against a case-insensitive list of known names and an exact-match list of allowed names. The
 * first name found in neither list yields a single ResourceDescriptor naming the font header and
 * that table, flagged from the font's OS/2 data. Otherwise, and for every other query, the call is
 * passed to a wrapper from ValueFactory2. IsUnrestricted treats a missing OS/2 table or a zero
 * value as unrestricted and otherwise tests four bit positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


internal sealed class FontNameProvider : IGlyphSource
{
    private readonly TrueTypeFont font;


    public FontNameProvider(TrueTypeFont font)
    {
        this.font = font;
    }


    /// <summary>
    /// Compared case-insensitively by IsKnownName.
    /// </summary>
    private static readonly string[] knownNames =
    {
        StringTable.GetString(1523050791), StringTable.GetString(1523050792), StringTable.GetString(1523050781), StringTable.GetString(1523050758),
        StringTable.GetString(1523050763), StringTable.GetString(1523034400), StringTable.GetString(1523051004), StringTable.GetString(1523050977),
        StringTable.GetString(1522882846), StringTable.GetString(1523050975), StringTable.GetString(1523050944), StringTable.GetString(1523050933),
        StringTable.GetString(1523050942), StringTable.GetString(1522883455), StringTable.GetString(1523050900), StringTable.GetString(1523050905),
        StringTable.GetString(1523050882), StringTable.GetString(1523050615), StringTable.GetString(1523050616), StringTable.GetString(1523050605),
        StringTable.GetString(1523050582), StringTable.GetString(1523050587), StringTable.GetString(1523050572), StringTable.GetString(1523050545),
        StringTable.GetString(1523050554), StringTable.GetString(1523050543), StringTable.GetString(1523050512), StringTable.GetString(1523050501),
        StringTable.GetString(1523050510), StringTable.GetString(1523050739), StringTable.GetString(1523050724), StringTable.GetString(1523050729),
        StringTable.GetString(1522883425), StringTable.GetString(1522883434), StringTable.GetString(1522883423), StringTable.GetString(1523051358),
        StringTable.GetString(1523051349), StringTable.GetString(1523051331), StringTable.GetString(1523050706), StringTable.GetString(1522883392),
        StringTable.GetString(1522883381), StringTable.GetString(1523050695), StringTable.GetString(1522883390), StringTable.GetString(1522883363),
        StringTable.GetString(1522883348), StringTable.GetString(1522883353), StringTable.GetString(1522883330), StringTable.GetString(1522883575),
        StringTable.GetString(1523050696), StringTable.GetString(1522883576), StringTable.GetString(1522883565), StringTable.GetString(1522883542),
        StringTable.GetString(1523050685), StringTable.GetString(1523050662), StringTable.GetString(1522883547), StringTable.GetString(1522883532),
        StringTable.GetString(1522883505), StringTable.GetString(1522883514)
    };


    /// <summary>
    /// Checked with List.Contains, which compares ordinally and with case, unlike knownNames.
    /// </summary>
    private static readonly List<string> allowedNames = new List<string>()
    {
        StringTable.GetString(1522883503), StringTable.GetString(1522883472), StringTable.GetString(1522883461), StringTable.GetString(1522883470),
        StringTable.GetString(1522883187)
    };


    public ResourceDescriptor[] GetGlyphs(ElementQuery query)
    {
        // Only these two queries run the table-name check; all others go straight to the wrapper.
        if (query == ElementQuery.Embedding || query == ElementQuery.Subsetting)
        {
            return CheckTableNames(query);
        }

        return ValueFactory2.CreateWrapper(font).GetGlyphs(query);
    }


    private ResourceDescriptor[] CheckTableNames(ElementQuery query)
    {
        List<string> list = new List<string>();
        // Names come from the directory keys and from the resources of chae(); a name appearing in
        // both is simply checked twice.
        foreach (string key in font.GetTableDirectory().cgyh.Keys)
        {
            list.Add(key);
        }

        foreach (NamedResource2 item in font.GetTableDirectory().chae())
        {
            list.Add(item.GetResourceName());
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Trimming lets names padded with spaces match the lists.
            list[i] = list[i].Trim();
        }

        foreach (string item2 in list)
        {
            // The scan stops at the first unmatched name, so only that name is reported.
            if (!IsKnownName(item2) && !allowedNames.Contains(item2))
            {
                return new ResourceDescriptor[]
                {
                    new ResourceDescriptor(string.Format(StringTable.GetString(1522883172), font.GetHeader(), item2), StringTable.GetString(1522883115),
                        !IsUnrestricted(font))
                };
            }
        }

        // Every name passed, so the query is handled exactly as non-checked queries are.
        return ValueFactory2.CreateWrapper(font).GetGlyphs(query);
    }


    private static bool IsKnownName(string name)
    {
        string[] array = knownNames;
        foreach (string b in array)
        {
            // A linear scan with case ignored; for example, a name in lowercase still matches its
            // uppercase entry.
            if (string.Compare(b, name, ignoreCase: true) == 0)
            {
                return true;
            }
        }

        return false;
    }


    private static bool IsUnrestricted(TrueTypeFont trueTypeFont)
    {
        Os2Table b = trueTypeFont.GetTableDirectory().cgzu();
        // A font without this table is treated as unrestricted.
        if (b == null)
        {
            return true;
        }

        uint num = b.csrw();
        // A zero value is also treated as unrestricted without testing bits.
        if (num == 0)
        {
            return true;
        }

        // The non-short-circuit | runs all four tests, and any one set makes the font restricted.
        bool flag = MathHelpers.TestBit(num, (ushort)1)
                    | MathHelpers.TestBit(num, (ushort)2)
                    | MathHelpers.TestBit(num, (ushort)8)
                    | MathHelpers.TestBit(num, (ushort)9);
        return !flag;
    }
} //end class FontNameProvider
