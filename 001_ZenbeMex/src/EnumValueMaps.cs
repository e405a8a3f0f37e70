/*
 * Converts between settings strings and enum values in both directions. The static constructor
 * fills four SymbolTable maps once. The protection, justification, zoom and markup parsers look a
 * string up by name and fall back to a fixed id when it is absent. The matching formatters look
 * the integer up and fall back to a fixed string. Flag and view type use hand-written string
 * comparisons instead of a table.
 */
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class EnumValueMaps
{
    // Two-way maps between Word string values and the corresponding enum values.
    private static readonly SymbolTable protectionTypeMap;
    private static readonly SymbolTable justificationModeMap;
    private static readonly SymbolTable zoomTypeMap;
    private static readonly SymbolTable markupMap;

    static EnumValueMaps()
    {
        justificationModeMap = new SymbolTable();
        markupMap = new SymbolTable();
        zoomTypeMap = new SymbolTable();
        // Zoom id 0 uses the same string key as protection id -1, and both formatters fall back to
        // that string for values they do not know.
        zoomTypeMap.Add(StringTable.GetString(1247103498), 0);
        zoomTypeMap.Add(StringTable.GetString(1247381446), 1);
        zoomTypeMap.Add(StringTable.GetString(1247381430), 2);
        zoomTypeMap.Add(StringTable.GetString(1247381415), 3);
        markupMap.Add(StringTable.GetString(1246931329), 1);
        markupMap.Add(StringTable.GetString(1247381392), 2);
        justificationModeMap.Add(StringTable.GetString(1247381379), 1);
        justificationModeMap.Add(StringTable.GetString(1247381353), 2);
        justificationModeMap.Add(StringTable.GetString(1246932933), 0);
        protectionTypeMap = new SymbolTable();
        protectionTypeMap.Add(StringTable.GetString(1247345647), 0);
        protectionTypeMap.Add(StringTable.GetString(1246931204), 1);
        protectionTypeMap.Add(StringTable.GetString(1246931189), 2);
        protectionTypeMap.Add(StringTable.GetString(1247381312), 3);
        // Id -1 is also the parse default, so a missing string, an unknown string and this entry
        // all give ProtectionType -1, and formatting -1 gives this entry's string back.
        protectionTypeMap.Add(StringTable.GetString(1247103498), -1);
    }

    internal static ProtectionType ParseProtectionType(string d)
    {
        return (ProtectionType) protectionTypeMap.GetIdOrDefault(d, -1);
    }

    internal static string FormatProtectionType(ProtectionType d)
    {
        return protectionTypeMap.GetNameOrDefault((int) d, StringTable.GetString(1247103498));
    }

    internal static JustificationMode ParseJustificationMode(string d)
    {
        // Unknown strings parse to 0, the id of the third justification entry, and formatting an
        // unknown mode also gives that entry's string.
        return (JustificationMode) justificationModeMap.GetIdOrDefault(d, 0);
    }

    internal static string FormatJustificationMode(JustificationMode d)
    {
        return justificationModeMap.GetNameOrDefault((int) d, StringTable.GetString(1246932933));
    }

    internal static FlagKind ParseFlag(string d)
    {
        // Only the one matching string gives Enabled and any other string gives None. FormatFlag
        // writes string.Empty for None, so None comes back as string.Empty.
        if (d == StringTable.GetString(1246932906))
        {
            return FlagKind.Enabled;
        }

        return FlagKind.None;
    }

    internal static string FormatFlag(FlagKind d)
    {
        if (d == FlagKind.Enabled)
        {
            return StringTable.GetString(1246932906);
        }

        return string.Empty;
    }

    internal static ViewType ParseViewType(string d)
    {
        if (d == StringTable.GetString(1247208837))
        {
            return ViewType.Normal;
        }

        if (d == StringTable.GetString(1247103409))
        {
            return ViewType.PageLayout;
        }

        if (d == StringTable.GetString(1246932902))
        {
            return ViewType.Outline;
        }

        // Two different strings both parse to Outline, but FormatViewType writes only this second
        // one, so reading the first and writing it back gives the second. Any unmatched string
        // falls through to PageLayout.
        if (d == StringTable.GetString(1247381296))
        {
            return ViewType.Outline;
        }

        if (d == StringTable.GetString(1246932870))
        {
            return ViewType.Web;
        }

        return ViewType.PageLayout;
    }

    internal static string FormatViewType(ViewType d)
    {
        switch (d)
        {
            case ViewType.Normal:
                return StringTable.GetString(1247208837);
            case ViewType.PageLayout:
                return StringTable.GetString(1247103409);
            case ViewType.Outline:
                return StringTable.GetString(1247381296);
            case ViewType.Web:
                return StringTable.GetString(1246932870);
            // Values outside the four cases are written as the PageLayout string, which matches
            // the parse fallback.
            default:
                return StringTable.GetString(1247103409);
        }
    }

    internal static ZoomType ParseZoomType(string d)
    {
        return (ZoomType) zoomTypeMap.GetIdOrDefault(d, 0);
    }

    internal static string FormatZoomType(ZoomType d)
    {
        return zoomTypeMap.GetNameOrDefault((int) d, StringTable.GetString(1247103498));
    }

    internal static LineSpacingKind ParseMarkup(string d)
    {
        // The markup map is read into a LineSpacingKind. Unknown strings give 0, which has no
        // entry in markupMap (only ids 1 and 2), so FormatMarkup writes string.Empty for it.
        return (LineSpacingKind) markupMap.GetIdOrDefault(d, 0);
    }

    internal static string FormatMarkup(LineSpacingKind d)
    {
        return markupMap.GetNameOrDefault((int) d, string.Empty);
    }
}
