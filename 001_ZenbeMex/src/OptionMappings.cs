/*
 * Translates between option names and the integer ids of several cell and table formatting values,
 * each through a SymbolTable filled once in the static constructor. Most categories have two
 * tables, and a true bool argument selects the alternate one, so a parse and a format must pass
 * the same flag to round-trip. Parse methods look up a name to get an id; Format methods cast the
 * enum to int and look up its name. What FindId and FindName return for an unknown key is up to
 * SymbolTable. Only table style options use the defaulting lookups, with the empty name and id 0
 * as the fallback.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class OptionMappings
{
    internal static int ParseVerticalAlignment(string d, bool e)
    {
        if (!e)
        {
            return VerticalAlignments.FindId(d);
        }

        return VerticalAlignmentsAlt.FindId(d);
    }

    internal static string FormatVerticalAlignment(CellVerticalAlignment d, bool e)
    {
        if (!e)
        {
            return VerticalAlignments.FindName((int)d);
        }

        return VerticalAlignmentsAlt.FindName((int)d);
    }

    internal static int ParseTextOrientation(string d)
    {
        return TextOrientations.FindId(d);
    }

    internal static string FormatTextOrientation(TextOrientation d)
    {
        return TextOrientations.FindName((int)d);
    }

    internal static int ParseTexture(string d, bool e)
    {
        if (!e)
        {
            return Textures.FindId(d);
        }

        return TexturesAlt.FindId(d);
    }

    internal static string FormatTexture(TextureIndex d, bool e)
    {
        if (!e)
        {
            return Textures.FindName((int)d);
        }

        return TexturesAlt.FindName((int)d);
    }

    /// <summary>
    /// An id with no entry formats as the empty string, and the empty string is itself registered
    /// under id 0, so a miss reads back as option 0.
    /// </summary>
    internal static string FormatTableStyleOptions(TableStyleOptions2 d)
    {
        return TableStyleOptionNames.GetNameOrDefault((int)d, string.Empty);
    }

    internal static TableStyleOptions2 ParseTableStyleOptions(string d)
    {
        // Unknown names fall back to 0, the same id the empty name is registered under.
        return (TableStyleOptions2)TableStyleOptionNames.GetIdOrDefault(d, 0);
    }

    internal static int ParseIdentifier(string d, bool e)
    {
        if (!e)
        {
            return Identifiers.FindId(d);
        }

        return IdentifiersAlt.FindId(d);
    }

    internal static string FormatIdentifier(int d, bool e)
    {
        if (!e)
        {
            return Identifiers.FindName(d);
        }

        return IdentifiersAlt.FindName(d);
    }

    /// <summary>
    /// Both vertical alignment tables use ids 0 to 2 and differ only in their names.
    /// </summary>
    private static readonly SymbolTable VerticalAlignments = new SymbolTable();

    private static readonly SymbolTable VerticalAlignmentsAlt = new SymbolTable();

    private static readonly SymbolTable TextOrientations = new SymbolTable();

    private static readonly SymbolTable Textures = new SymbolTable();

    private static readonly SymbolTable TexturesAlt = new SymbolTable();

    private static readonly SymbolTable TableStyleOptionNames = new SymbolTable();

    private static readonly SymbolTable Identifiers = new SymbolTable();

    private static readonly SymbolTable IdentifiersAlt = new SymbolTable();

    /// <summary>
    /// Static field initializers create every table before this body runs, so each Add call targets
    /// an existing, empty table.
    /// </summary>
    static OptionMappings()
    {
        VerticalAlignments.Add(StringTable.GetString(1247409634), 0);
        VerticalAlignments.Add(StringTable.GetString(1247409617), 1);
        VerticalAlignments.Add(StringTable.GetString(1247409600), 2);
        VerticalAlignmentsAlt.Add(StringTable.GetString(1247409591), 0);
        VerticalAlignmentsAlt.Add(StringTable.GetString(1247409574), 1);
        VerticalAlignmentsAlt.Add(StringTable.GetString(1247409557), 2);
        // Text orientation ids are added out of numeric order (0, 3, 1, 4, 5); lookups use the
        // stored id, not the insertion position.
        TextOrientations.Add(StringTable.GetString(1247409540), 0);
        TextOrientations.Add(StringTable.GetString(1247409524), 3);
        TextOrientations.Add(StringTable.GetString(1247409508), 1);
        TextOrientations.Add(StringTable.GetString(1247409492), 4);
        TextOrientations.Add(StringTable.GetString(1247409467), 5);
        // Both texture tables cover ids 14 to 25 with the same ids and different names, so the
        // flag changes only the spelling.
        Textures.Add(StringTable.GetString(1247306863), 20);
        Textures.Add(StringTable.GetString(1247306755), 21);
        Textures.Add(StringTable.GetString(1247306846), 22);
        Textures.Add(StringTable.GetString(1247306829), 23);
        Textures.Add(StringTable.GetString(1247306812), 24);
        Textures.Add(StringTable.GetString(1247304663), 25);
        Textures.Add(StringTable.GetString(1247306889), 14);
        Textures.Add(StringTable.GetString(1247304645), 15);
        Textures.Add(StringTable.GetString(1247304307), 16);
        Textures.Add(StringTable.GetString(1247304288), 17);
        Textures.Add(StringTable.GetString(1247304277), 18);
        Textures.Add(StringTable.GetString(1247304250), 19);
        TexturesAlt.Add(StringTable.GetString(1247409450), 20);
        TexturesAlt.Add(StringTable.GetString(1247409433), 21);
        TexturesAlt.Add(StringTable.GetString(1247409417), 22);
        TexturesAlt.Add(StringTable.GetString(1247409400), 23);
        TexturesAlt.Add(StringTable.GetString(1247409391), 24);
        TexturesAlt.Add(StringTable.GetString(1247409374), 25);
        TexturesAlt.Add(StringTable.GetString(1247409356), 14);
        TexturesAlt.Add(StringTable.GetString(1247409331), 15);
        TexturesAlt.Add(StringTable.GetString(1247409313), 16);
        TexturesAlt.Add(StringTable.GetString(1247409302), 17);
        TexturesAlt.Add(StringTable.GetString(1247409275), 18);
        TexturesAlt.Add(StringTable.GetString(1247409256), 19);
        // Ids 1 to 12, plus the empty name for 0, give every option id from 0 to 12 a name.
        TableStyleOptionNames.Add(StringTable.GetString(1247409244), 5);
        TableStyleOptionNames.Add(StringTable.GetString(1247409222), 6);
        TableStyleOptionNames.Add(StringTable.GetString(1247409192), 7);
        TableStyleOptionNames.Add(StringTable.GetString(1247409169), 8);
        TableStyleOptionNames.Add(StringTable.GetString(1247407098), 2);
        TableStyleOptionNames.Add(StringTable.GetString(1247407087), 1);
        TableStyleOptionNames.Add(StringTable.GetString(1247407068), 4);
        TableStyleOptionNames.Add(StringTable.GetString(1247407042), 3);
        TableStyleOptionNames.Add(StringTable.GetString(1247407024), 10);
        TableStyleOptionNames.Add(StringTable.GetString(1247407015), 9);
        TableStyleOptionNames.Add(StringTable.GetString(1247406998), 12);
        TableStyleOptionNames.Add(StringTable.GetString(1247406981), 11);
        TableStyleOptionNames.Add(string.Empty, 0);
        // The primary identifier table holds six ids, 3110 to 3160 in steps of 10.
        Identifiers.Add(StringTable.GetString(1247304619), 3120);
        Identifiers.Add(StringTable.GetString(1247304582), 3140);
        Identifiers.Add(StringTable.GetString(1247304529), 3110);
        Identifiers.Add(StringTable.GetString(1247304462), 3130);
        Identifiers.Add(StringTable.GetString(1247307171), 3160);
        Identifiers.Add(StringTable.GetString(1247307129), 3150);
        IdentifiersAlt.Add(StringTable.GetString(1247304612), 3120);
        IdentifiersAlt.Add(StringTable.GetString(1247304567), 3140);
        IdentifiersAlt.Add(StringTable.GetString(1247304514), 3110);
        IdentifiersAlt.Add(StringTable.GetString(1247304447), 3130);
        IdentifiersAlt.Add(StringTable.GetString(1247306923), 3160);
        IdentifiersAlt.Add(StringTable.GetString(1247306906), 3150);
        // Ids 3200 and 3210 exist only in the alternate table, so FormatIdentifier and
        // ParseIdentifier can find them only when the flag is true.
        IdentifiersAlt.Add(StringTable.GetString(1247304409), 3200);
        IdentifiersAlt.Add(StringTable.GetString(1247304394), 3210);
    }
}
