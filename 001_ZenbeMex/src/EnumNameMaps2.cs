/*
 * Two-way tables between text names and integer values for ten formatting enumerations. The static
 * constructor fills each SymbolTable once, before any member is used. Each Parse method returns
 * the integer that FindId finds for a name. Each Format method casts its enum to int and looks the
 * name up with FindName. The two relative-position formatters use GetNameOrDefault with a fixed
 * fallback string instead, so a value missing from those tables still yields that string.
 */
using ZenbeMex.Drawing;

internal static class EnumNameMaps2
{
    /// <summary>
    /// The ids in each table are listed out of numeric order and are not always contiguous. The
    /// integer stored for a name must equal the underlying value of the enum member that the
    /// matching Format method casts.
    /// </summary>
    static EnumNameMaps2()
    {
        // Texture entries cover ids 20 to 25 and then 14 to 19, twelve names for the range 14 to
        // 25.
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407483), 20);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407476), 21);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407462), 22);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407447), 23);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407424), 24);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407409), 25);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407393), 14);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407376), 15);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407360), 16);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407351), 17);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407334), 18);
        EnumNameMaps2.textureIndexNames.Add(StringTable.Get(1247407317), 19);
        // Paragraph alignment ids are 0 to 5 and 7 to 9; id 6 has no name.
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407291), 1);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407281), 3);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407279), 0);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407269), 2);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407251), 4);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407241), 8);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407238), 5);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247407218), 7);
        EnumNameMaps2.paragraphAlignmentNames.Add(StringTable.Get(1247291963), 9);
        // Tab leader ids are 1 to 5; id 0 has no entry, so formatting it gives FindName's result
        // for a miss.
        EnumNameMaps2.tabLeaderNames.Add(StringTable.Get(1247407214), 1);
        EnumNameMaps2.tabLeaderNames.Add(StringTable.Get(1247407193), 5);
        EnumNameMaps2.tabLeaderNames.Add(StringTable.Get(1247407179), 2);
        EnumNameMaps2.tabLeaderNames.Add(StringTable.Get(1247407173), 3);
        EnumNameMaps2.tabLeaderNames.Add(StringTable.Get(1247407153), 4);
        // Baseline alignment ids run 0 to 4 without gaps.
        EnumNameMaps2.baselineAlignmentNames.Add(StringTable.Get(1247407149), 0);
        EnumNameMaps2.baselineAlignmentNames.Add(StringTable.Get(1247407135), 1);
        EnumNameMaps2.baselineAlignmentNames.Add(StringTable.Get(1247407119), 2);
        EnumNameMaps2.baselineAlignmentNames.Add(StringTable.Get(1247405048), 3);
        EnumNameMaps2.baselineAlignmentNames.Add(StringTable.Get(1247405035), 4);
        // Relative horizontal and relative vertical each hold ids 0 to 2. Values outside these go
        // to the fallback string in their Format methods.
        EnumNameMaps2.relativeHorizontalNames.Add(StringTable.Get(1247405029), 2);
        EnumNameMaps2.relativeHorizontalNames.Add(StringTable.Get(1247405008), 0);
        EnumNameMaps2.relativeHorizontalNames.Add(StringTable.Get(1247404995), 1);
        EnumNameMaps2.relativeVerticalNames.Add(StringTable.Get(1247404991), 0);
        EnumNameMaps2.relativeVerticalNames.Add(StringTable.Get(1247404970), 2);
        EnumNameMaps2.relativeVerticalNames.Add(StringTable.Get(1247404964), 1);
        // Horizontal alignment ids are 1 to 5, with no entry for 0.
        EnumNameMaps2.horizontalAlignmentNames.Add(StringTable.Get(1247404944), 2);
        EnumNameMaps2.horizontalAlignmentNames.Add(StringTable.Get(1247404931), 4);
        EnumNameMaps2.horizontalAlignmentNames.Add(StringTable.Get(1247404926), 1);
        EnumNameMaps2.horizontalAlignmentNames.Add(StringTable.Get(1247404905), 5);
        EnumNameMaps2.horizontalAlignmentNames.Add(StringTable.Get(1247404900), 3);
        // Vertical alignment holds a negative id, -1, besides 1 to 5, and id 0 has no entry.
        EnumNameMaps2.verticalAlignmentNames.Add(StringTable.Get(1247404887), 3);
        EnumNameMaps2.verticalAlignmentNames.Add(StringTable.Get(1247404866), 2);
        EnumNameMaps2.verticalAlignmentNames.Add(StringTable.Get(1247404861), -1);
        EnumNameMaps2.verticalAlignmentNames.Add(StringTable.Get(1247404847), 4);
        EnumNameMaps2.verticalAlignmentNames.Add(StringTable.Get(1247404825), 5);
        EnumNameMaps2.verticalAlignmentNames.Add(StringTable.Get(1247404810), 1);
        // Text orientation ids are 0, 1, 3, 4 and 5; id 2 has no entry.
        EnumNameMaps2.textOrientationNames.Add(StringTable.Get(1247404805), 0);
        EnumNameMaps2.textOrientationNames.Add(StringTable.Get(1247404788), 3);
        EnumNameMaps2.textOrientationNames.Add(StringTable.Get(1247404763), 1);
        EnumNameMaps2.textOrientationNames.Add(StringTable.Get(1247404746), 4);
        EnumNameMaps2.textOrientationNames.Add(StringTable.Get(1247404728), 5);
        // Number style holds fifteen ids: 0 to 6, 10 to 12, 20, 24, 25, 46 and 48.
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404718), 6);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247295775), 0);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247295673), 3);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247295730), 1);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247295688), 4);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247295724), 2);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404696), 5);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404683), 46);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404676), 48);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404661), 12);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404640), 20);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404626), 25);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404609), 10);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404594), 11);
        EnumNameMaps2.numberStyleNames.Add(StringTable.Get(1247404578), 24);
    }

    internal static int ParseTextureIndex(string d)
    {
        // Parse methods return the raw int rather than the enum, so callers cast the result. An
        // unknown name yields whatever FindId returns for a miss.
        return EnumNameMaps2.textureIndexNames.FindId(d);
    }

    internal static string FormatTextureIndex(ZenbeMex.TextureIndex d)
    {
        // The enum is cast to its underlying int, so the table lookup depends on the numeric value
        // alone.
        return EnumNameMaps2.textureIndexNames.FindName((int)d);
    }

    internal static int ParseParagraphAlignment(string d)
    {
        return EnumNameMaps2.paragraphAlignmentNames.FindId(d);
    }

    internal static string FormatParagraphAlignment(ZenbeMex.ParagraphAlignment d)
    {
        return EnumNameMaps2.paragraphAlignmentNames.FindName((int)d);
    }

    internal static int ParseTabLeader(string d)
    {
        return EnumNameMaps2.tabLeaderNames.FindId(d);
    }

    internal static string FormatTabLeader(ZenbeMex.TabLeader d)
    {
        return EnumNameMaps2.tabLeaderNames.FindName((int)d);
    }

    internal static int ParseBaselineAlignment(string d)
    {
        return EnumNameMaps2.baselineAlignmentNames.FindId(d);
    }

    internal static string FormatBaselineAlignment(ZenbeMex.BaselineAlignment d)
    {
        return EnumNameMaps2.baselineAlignmentNames.FindName((int)d);
    }

    internal static int ParseRelativeHorizontal(string d)
    {
        return EnumNameMaps2.relativeHorizontalNames.FindId(d);
    }

    internal static string FormatRelativeHorizontal(RelativeHorizontalPosition d)
    {
        // Unlike most Format methods, an unlisted value here yields the fallback string instead of
        // FindName's miss result.
        return EnumNameMaps2.relativeHorizontalNames.GetNameOrDefault((int)d, StringTable.Get(1247404562));
    }

    internal static int ParseRelativeVertical(string d)
    {
        return EnumNameMaps2.relativeVerticalNames.FindId(d);
    }

    internal static string FormatRelativeVertical(RelativeVerticalPosition d)
    {
        // Same fallback rule as the horizontal formatter, with its own fallback string.
        return EnumNameMaps2.relativeVerticalNames.GetNameOrDefault((int)d, StringTable.Get(1247404556));
    }

    internal static int ParseHorizontalAlignment(string d)
    {
        return EnumNameMaps2.horizontalAlignmentNames.FindId(d);
    }

    internal static string FormatHorizontalAlignment(ZenbeMex.Drawing.HorizontalAlignment d)
    {
        return EnumNameMaps2.horizontalAlignmentNames.FindName((int)d);
    }

    internal static int ParseVerticalAlignment(string d)
    {
        return EnumNameMaps2.verticalAlignmentNames.FindId(d);
    }

    internal static string FormatVerticalAlignment(ZenbeMex.Drawing.VerticalAlignment d)
    {
        return EnumNameMaps2.verticalAlignmentNames.FindName((int)d);
    }

    internal static int ParseTextOrientation(string d)
    {
        return EnumNameMaps2.textOrientationNames.FindId(d);
    }

    internal static string FormatTextOrientation(ZenbeMex.TextOrientation d)
    {
        return EnumNameMaps2.textOrientationNames.FindName((int)d);
    }

    internal static int ParseNumberStyle(string d)
    {
        return EnumNameMaps2.numberStyleNames.FindId(d);
    }

    internal static string FormatNumberStyle(ZenbeMex.NumberStyle d)
    {
        return EnumNameMaps2.numberStyleNames.FindName((int)d);
    }

    /// <summary>
    /// These initializers run before the static constructor body even though they are declared
    /// after it, so every table exists when the Add calls execute. The references are readonly; the
    /// tables are filled only in the static constructor and only read afterwards.
    /// </summary>
    private static readonly SymbolTable textureIndexNames = new SymbolTable();

    private static readonly SymbolTable paragraphAlignmentNames = new SymbolTable();

    private static readonly SymbolTable tabLeaderNames = new SymbolTable();

    private static readonly SymbolTable baselineAlignmentNames = new SymbolTable();

    private static readonly SymbolTable relativeHorizontalNames = new SymbolTable();

    private static readonly SymbolTable relativeVerticalNames = new SymbolTable();

    private static readonly SymbolTable horizontalAlignmentNames = new SymbolTable();

    private static readonly SymbolTable verticalAlignmentNames = new SymbolTable();

    private static readonly SymbolTable textOrientationNames = new SymbolTable();

    private static readonly SymbolTable numberStyleNames = new SymbolTable();
}
