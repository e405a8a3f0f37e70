/*
 * Converts between text values and enum members for document settings. Most pairs use ten static
 * SymbolTable lookups, filled once by the static constructor before first use: a Parse method
 * looks a string up with GetIdOrDefault and casts the id to the enum, and the matching Format
 * method looks the id up with GetNameOrDefault. Each pair passes its own fallback, so unknown
 * input yields a set default rather than an error. Flag and view values are matched by explicit
 * comparisons instead, and ParseRelationOrDigits also accepts numeric text. All members are
 * static; the instance constructor does nothing.
 */
using ZenbeMex;
using ZenbeMex.Settings;

internal sealed class EnumMappings2
{
    /// <summary>
    /// Each table pairs strings from StringTable with integer ids, which the Parse and Format
    /// methods using that table cast to and from their enum.
    /// </summary>
    private static readonly SymbolTable protectionTypes;
    private static readonly SymbolTable justificationModes;
    private static readonly SymbolTable zoomTypes;
    private static readonly SymbolTable lineSpacingKinds;
    private static readonly SymbolTable textAlignKinds;
    private static readonly SymbolTable relationKinds;
    private static readonly SymbolTable sectionKinds;
    private static readonly SymbolTable borderKinds;
    private static readonly SymbolTable editorTypes;
    private static readonly SymbolTable shadingKinds;
    static EnumMappings2()
    {
        protectionTypes = new SymbolTable();
        justificationModes = new SymbolTable();
        zoomTypes = new SymbolTable();
        lineSpacingKinds = new SymbolTable();
        textAlignKinds = new SymbolTable();
        relationKinds = new SymbolTable();
        sectionKinds = new SymbolTable();
        borderKinds = new SymbolTable();
        editorTypes = new SymbolTable();
        shadingKinds = new SymbolTable();
        // zoomTypes uses ids 0 to 3; its first string is also registered in protectionTypes as -1
        // and in editorTypes as 6.
        zoomTypes.Add(StringTable.cgza(1247103498), 0);
        zoomTypes.Add(StringTable.cgza(1246931380), 1);
        zoomTypes.Add(StringTable.cgza(1246931365), 2);
        zoomTypes.Add(StringTable.cgza(1246931351), 3);
        // Only ids 1 and 2 have names; id 0, the parse fallback, formats as an empty string.
        lineSpacingKinds.Add(StringTable.cgza(1246931329), 1);
        lineSpacingKinds.Add(StringTable.cgza(1246931324), 2);
        justificationModes.Add(StringTable.cgza(1246931304), 1);
        justificationModes.Add(StringTable.cgza(1246931286), 2);
        justificationModes.Add(StringTable.cgza(1246931245), 0);
        protectionTypes.Add(StringTable.cgza(1246931217), 0);
        protectionTypes.Add(StringTable.cgza(1246931204), 1);
        protectionTypes.Add(StringTable.cgza(1246931189), 2);
        protectionTypes.Add(StringTable.cgza(1246931169), 3);
        // Gives -1, the parse fallback, a name, so an unknown protection string parses to -1 and
        // formats back to this string, which is also FormatProtectionType's fallback.
        protectionTypes.Add(StringTable.cgza(1247103498), -1);
        textAlignKinds.Add(StringTable.cgza(1246931154), 1);
        textAlignKinds.Add(StringTable.cgza(1246931141), 2);
        textAlignKinds.Add(StringTable.cgza(1246931112), 3);
        textAlignKinds.Add(StringTable.cgza(1246931091), 4);
        // Ids 0 to 5 in mixed order; the string for id 2 names the parse default and is also
        // FormatRelationKind's fallback.
        relationKinds.Add(StringTable.cgza(1246931078), 4);
        relationKinds.Add(StringTable.cgza(1247037734), 3);
        relationKinds.Add(StringTable.cgza(1247144043), 0);
        relationKinds.Add(StringTable.cgza(1246931056), 1);
        relationKinds.Add(StringTable.cgza(1247136171), 5);
        relationKinds.Add(StringTable.cgza(1246931041), 2);
        sectionKinds.Add(StringTable.cgza(1246931027), 1);
        sectionKinds.Add(StringTable.cgza(1246931023), 0);
        sectionKinds.Add(StringTable.cgza(1247210752), 2);
        borderKinds.Add(StringTable.cgza(1247252165), 1);
        borderKinds.Add(StringTable.cgza(1246931002), 2);
        borderKinds.Add(StringTable.cgza(1246930993), 0);
        // The empty string is a real entry for id 0, so empty and unknown input both parse to 0,
        // and 0 formats back to empty.
        editorTypes.Add(string.Empty, 0);
        editorTypes.Add(StringTable.cgza(1246930984), 1);
        editorTypes.Add(StringTable.cgza(1246930963), 2);
        editorTypes.Add(StringTable.cgza(1246930944), 3);
        editorTypes.Add(StringTable.cgza(1246932978), 4);
        editorTypes.Add(StringTable.cgza(1246932972), 5);
        editorTypes.Add(StringTable.cgza(1247103498), 6);
        editorTypes.Add(StringTable.cgza(1246932957), 7);
        shadingKinds.Add(StringTable.cgza(1247183709), 0);
        shadingKinds.Add(StringTable.cgza(1246932936), 1);
        // Empty maps to 2, the same id ParseShadingKind uses for unknown text, so missing and
        // unrecognised values both end up as 2.
        shadingKinds.Add(string.Empty, 2);
    }
    public EnumMappings2()
    {
    }
    internal static ProtectionType ParseProtectionType(string value)
    {
        return (ProtectionType)EnumMappings2.protectionTypes.GetIdOrDefault(value, -1);
    }
    internal static string FormatProtectionType(ProtectionType value)
    {
        return EnumMappings2.protectionTypes.GetNameOrDefault((int)value, StringTable.cgza(1247103498));
    }
    internal static JustificationMode ParseJustificationMode(string value)
    {
        return (JustificationMode)EnumMappings2.justificationModes.GetIdOrDefault(value, 0);
    }
    internal static string FormatJustificationMode(JustificationMode value)
    {
        // Ids 0 to 2 have entries; any other value formats as a separate fallback string that is
        // not in the table.
        return EnumMappings2.justificationModes.GetNameOrDefault((int)value, StringTable.cgza(1246932933));
    }
    internal static FlagKind ParseFlagValue(string value)
    {
        // Exactly one string maps to Unc, compared ordinally and case-sensitively; anything else,
        // null included, is Undefined.
        if (value == StringTable.cgza(1246932906))
        {
            return FlagKind.Unc;
        }
        return FlagKind.Undefined;
    }
    internal static string FormatFlagValue(FlagKind value)
    {
        if (value == FlagKind.Unc)
        {
            return StringTable.cgza(1246932906);
        }
        // Undefined and any other member format as empty, which parses back to Undefined.
        return string.Empty;
    }
    internal static ViewType ParseViewType(string value)
    {
        // Checked in order; unmatched text, including null or empty, falls through to PageLayout.
        if (value == StringTable.cgza(1247208837))
        {
            return ViewType.Normal;
        }
        if ((value == StringTable.cgza(1247103409)))
        {
            return ViewType.PageLayout;
        }
        // Two different strings both give Outline; FormatViewType writes only the second, so the
        // first does not round-trip.
        if (value == StringTable.cgza(1246932902))
        {
            return ViewType.Outline;
        }
        if (value == StringTable.cgza(1246932880))
        {
            return ViewType.Outline;
        }
        if (value == StringTable.cgza(1246932870))
        {
            return ViewType.Web;
        }
        return ViewType.PageLayout;
    }
    internal static string FormatViewType(ViewType value)
    {
        switch (value)
        {
            case (ViewType.Normal):
                return StringTable.cgza(1247208837);
            case (ViewType.Outline):
                return StringTable.cgza(1246932880);
            case (ViewType.Web):
                return StringTable.cgza(1246932870);
            // PageLayout and any unlisted value format as empty, which ParseViewType reads back as
            // PageLayout.
            default:
                return string.Empty;
        }
    }
    internal static LineStyleKind ParseRelationOrDigits(string value, LoadContext context)
    {
        // value must be non-empty, because value[0] throws for an empty string and for null. A
        // leading digit sends the whole text through FormatHelper.ParseInt and WordEnumConverter.
        if (char.IsDigit(value[0]))
        {
            return WordEnumConverter.ParseLineStyleKind(FormatHelper.ParseInt(value));
        }
        else
        {
            // Runs only for non-numeric input, before the name lookup whose default is 2.
            context.cetk();
            return (LineStyleKind)EnumMappings2.relationKinds.GetIdOrDefault(value, 2);
        }
    }
    internal static string FormatRelationKind(LineStyleKind value)
    {
        // Ids without a name format as the name of id 2, matching the parse default.
        return EnumMappings2.relationKinds.GetNameOrDefault((int)value, StringTable.cgza(1246931041));
    }
    internal static ZoomType ParseZoomType(string value)
    {
        // Unknown strings give 0, which has its own name in zoomTypes.
        return (ZoomType)EnumMappings2.zoomTypes.GetIdOrDefault(value, 0);
    }
    internal static string FormatZoomType(ZoomType value)
    {
        return EnumMappings2.zoomTypes.GetNameOrDefault((int)value, StringTable.cgza(1247103498));
    }
    internal static LineSpacingKind ParseLineSpacing(string value)
    {
        return (LineSpacingKind)EnumMappings2.lineSpacingKinds.GetIdOrDefault(value, 0);
    }
    internal static string FormatLineSpacing(LineSpacingKind value)
    {
        return EnumMappings2.lineSpacingKinds.GetNameOrDefault((int)value, string.Empty);
    }
    internal static TextAlignKind ParseTextAlign(string value)
    {
        // Table ids run 1 to 4; unknown text gives 0, which formats as empty.
        return (TextAlignKind)EnumMappings2.textAlignKinds.GetIdOrDefault(value, 0);
    }
    internal static string FormatTextAlign(TextAlignKind value)
    {
        return EnumMappings2.textAlignKinds.GetNameOrDefault((int)value, string.Empty);
    }
    internal static MathFormat ParseSectionKind(string value)
    {
        // Ids 0 to 2 all have names; unknown text parses to 0.
        return (MathFormat)EnumMappings2.sectionKinds.GetIdOrDefault(value, 0);
    }
    internal static string FormatSectionKind(MathFormat value)
    {
        return EnumMappings2.sectionKinds.GetNameOrDefault((int)value, string.Empty);
    }
    internal static BorderKind2 ParseBorderKind(string value)
    {
        return (BorderKind2)EnumMappings2.borderKinds.GetIdOrDefault(value, 0);
    }
    internal static string FormatBorderKind(BorderKind2 value)
    {
        return EnumMappings2.borderKinds.GetNameOrDefault((int)value, string.Empty);
    }
    internal static EditorType ParseEditorType(string value)
    {
        // Editor ids 0 to 7 are named; unknown text gives 0, the same as empty text.
        return (EditorType)EnumMappings2.editorTypes.GetIdOrDefault(value, 0);
    }
    internal static string FormatEditorType(EditorType value)
    {
        return EnumMappings2.editorTypes.GetNameOrDefault((int)value, string.Empty);
    }
    internal static BookmarkFlags ParseShadingKind(string value)
    {
        return (BookmarkFlags)EnumMappings2.shadingKinds.GetIdOrDefault(value, 2);
    }
    internal static string FormatShadingKind(BookmarkFlags value)
    {
        return EnumMappings2.shadingKinds.GetNameOrDefault((int)value, string.Empty);
    }
}
