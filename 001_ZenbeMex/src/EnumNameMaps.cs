/// <summary>
/// Converts between stored names and integer ids for eleven groups of section, numbering, note and
/// field settings. The static constructor fills one SymbolTable per group with name and id pairs
/// read from StringTable. Each Parse method looks a name up with FindId, and the matching Format
/// method turns a value back into a name with FindName on the same table. Page vertical alignment
/// has no table and is matched by hand. All state is static and is filled once, before first use.
/// </summary>
internal sealed class EnumNameMaps
{
    /// <summary>
    /// The tables are declared at the end of the class, but C# runs static field initializers
    /// before the static constructor body. Every Add here therefore finds an existing table.
    /// </summary>
    static EnumNameMaps()
    {
        // Ids must equal the int values of the enum that the matching Format method receives,
        // because Format looks up (int)value. Here five names cover the ids 0 through 4.
        sectionStarts.Add(StringTable.cgza(1247405825), 0);
        sectionStarts.Add(StringTable.cgza(1247405810), 1);
        sectionStarts.Add(StringTable.cgza(1247405804), 2);
        sectionStarts.Add(StringTable.cgza(1247405789), 3);
        sectionStarts.Add(StringTable.cgza(1247405774), 4);

        lineNumberRestarts.Add(StringTable.cgza(1247405752), 1);
        lineNumberRestarts.Add(StringTable.cgza(1247405741), 0);
        lineNumberRestarts.Add(StringTable.cgza(1247405724), 2);

        numberStyles.Add(StringTable.cgza(1247405708), 0);
        numberStyles.Add(StringTable.cgza(1247405694), 1);
        numberStyles.Add(StringTable.cgza(1247405679), 2);
        numberStyles.Add(StringTable.cgza(1247405656), 3);
        numberStyles.Add(StringTable.cgza(1247405640), 4);
        // 57 stands apart from the consecutive ids 0 to 4, so no NumberStyle value from 5 to 56
        // has an entry in this table.
        numberStyles.Add(StringTable.cgza(1247405624), 57);

        chapterPageSeparators.Add(StringTable.cgza(1247405611), 0);
        chapterPageSeparators.Add(StringTable.cgza(1247405604), 1);
        chapterPageSeparators.Add(StringTable.cgza(1247405589), 2);
        chapterPageSeparators.Add(StringTable.cgza(1247405574), 3);
        chapterPageSeparators.Add(StringTable.cgza(1247405559), 4);

        // Only ids 1 and 2 are added, so id 0 has no entry here.
        footnotePositions.Add(StringTable.cgza(1247405536), 1);
        footnotePositions.Add(StringTable.cgza(1247405522), 2);

        footnoteNumberingRules.Add(StringTable.cgza(1247405516), 2);
        footnoteNumberingRules.Add(StringTable.cgza(1247405491), 1);
        footnoteNumberingRules.Add(StringTable.cgza(1247405472), 0);

        endnoteNumberingRules.Add(StringTable.cgza(1247405461), 1);
        endnoteNumberingRules.Add(StringTable.cgza(1247405433), 0);

        // Twenty-one entries, read under their own StringTable keys, with exactly the same id set
        // as listNumberStyles below.
        decimalNumberStyles.Add(StringTable.cgza(1247405421), 0);
        decimalNumberStyles.Add(StringTable.cgza(1247405406), 1);
        decimalNumberStyles.Add(StringTable.cgza(1247405390), 2);
        decimalNumberStyles.Add(StringTable.cgza(1247405374), 3);
        decimalNumberStyles.Add(StringTable.cgza(1247405358), 4);
        decimalNumberStyles.Add(StringTable.cgza(1247405342), 9);
        decimalNumberStyles.Add(StringTable.cgza(1247405326), 25);
        decimalNumberStyles.Add(StringTable.cgza(1247405298), 18);
        decimalNumberStyles.Add(StringTable.cgza(1247405281), 10);
        decimalNumberStyles.Add(StringTable.cgza(1247405271), 11);
        decimalNumberStyles.Add(StringTable.cgza(1247405252), 16);
        decimalNumberStyles.Add(StringTable.cgza(1247405225), 17);
        decimalNumberStyles.Add(StringTable.cgza(1247405214), 14);
        decimalNumberStyles.Add(StringTable.cgza(1247405197), 24);
        decimalNumberStyles.Add(StringTable.cgza(1247405170), 26);
        decimalNumberStyles.Add(StringTable.cgza(1247405152), 27);
        decimalNumberStyles.Add(StringTable.cgza(1247405141), 28);
        decimalNumberStyles.Add(StringTable.cgza(1247405114), 29);
        decimalNumberStyles.Add(StringTable.cgza(1247405103), 30);
        decimalNumberStyles.Add(StringTable.cgza(1247405084), 31);
        decimalNumberStyles.Add(StringTable.cgza(1247405056), 32);

        listNumberStyles.Add(StringTable.cgza(1247402996), 0);
        listNumberStyles.Add(StringTable.cgza(1247402980), 1);
        listNumberStyles.Add(StringTable.cgza(1247402955), 2);
        listNumberStyles.Add(StringTable.cgza(1247402938), 3);
        listNumberStyles.Add(StringTable.cgza(1247402921), 4);
        listNumberStyles.Add(StringTable.cgza(1247402904), 9);
        listNumberStyles.Add(StringTable.cgza(1247402895), 25);
        listNumberStyles.Add(StringTable.cgza(1247402866), 18);
        listNumberStyles.Add(StringTable.cgza(1247402848), 10);
        listNumberStyles.Add(StringTable.cgza(1247402837), 11);
        listNumberStyles.Add(StringTable.cgza(1247402809), 16);
        listNumberStyles.Add(StringTable.cgza(1247402797), 17);
        listNumberStyles.Add(StringTable.cgza(1247402769), 14);
        listNumberStyles.Add(StringTable.cgza(1247402759), 24);
        listNumberStyles.Add(StringTable.cgza(1247402731), 26);
        listNumberStyles.Add(StringTable.cgza(1247402712), 27);
        listNumberStyles.Add(StringTable.cgza(1247402700), 28);
        listNumberStyles.Add(StringTable.cgza(1247402672), 29);
        listNumberStyles.Add(StringTable.cgza(1247402660), 30);
        listNumberStyles.Add(StringTable.cgza(1247402632), 31);
        listNumberStyles.Add(StringTable.cgza(1247402611), 32);

        sectionLayoutModes.Add(StringTable.cgza(1247402598), 0);
        sectionLayoutModes.Add(StringTable.cgza(1247402569), 1);
        sectionLayoutModes.Add(StringTable.cgza(1247402556), 2);
        sectionLayoutModes.Add(StringTable.cgza(1247402528), 3);

        // Seven field codes: 2260 to 2310 in steps of ten, plus 2312. IsFieldCodeDefined accepts
        // only these ids.
        fieldCodes.Add(StringTable.cgza(1247301153), 2260);
        fieldCodes.Add(StringTable.cgza(1247301139), 2270);
        fieldCodes.Add(StringTable.cgza(1247301133), 2280);
        fieldCodes.Add(StringTable.cgza(1247301112), 2290);
        fieldCodes.Add(StringTable.cgza(1247301099), 2300);
        fieldCodes.Add(StringTable.cgza(1247301094), 2310);
        fieldCodes.Add(StringTable.cgza(1247301175), 2312);
    }

    public EnumNameMaps()
    {
    }

    internal static int ParseSectionStart(string name)
    {
        return sectionStarts.FindId(name);
    }

    internal static string FormatSectionStart(ZenbeMex.SectionStart value)
    {
        return sectionStarts.FindName((int)value);
    }

    internal static int ParseLineNumberRestart(string name)
    {
        return lineNumberRestarts.FindId(name);
    }

    internal static string FormatLineNumberRestart(ZenbeMex.LineNumberRestartMode value)
    {
        return lineNumberRestarts.FindName((int)value);
    }

    internal static int ParseNumberStyle(string name)
    {
        return numberStyles.FindId(name);
    }

    internal static string FormatNumberStyle(ZenbeMex.NumberStyle value)
    {
        return numberStyles.FindName((int)value);
    }

    /// <summary>
    /// Matched by hand, with two accepted names that both give 3. Any other name gives
    /// int.MinValue.
    /// </summary>
    internal static int ParsePageVerticalAlignment(string name)
    {
        if (name == StringTable.cgza(1247402505))
            return 0;
        if (name == StringTable.cgza(1247402490) || name == StringTable.cgza(1247402484))
            return 3;
        if (name == StringTable.cgza(1247402469))
            return 1;
        if (name == StringTable.cgza(1247402454))
            return 2;
        return int.MinValue;
    }

    /// <summary>
    /// The inverse of ParsePageVerticalAlignment. Bottom returns the first of the two names that
    /// parse to 3, Center the name for 1, and Justify the name for 2. Every other value falls to
    /// the default and gets the name that parses to 0.
    /// </summary>
    internal static string FormatPageVerticalAlignment(ZenbeMex.PageVerticalAlignment value)
    {
        switch (value)
        {
            case ZenbeMex.PageVerticalAlignment.Bottom:
                return StringTable.cgza(1247402490);
            case ZenbeMex.PageVerticalAlignment.Center:
                return StringTable.cgza(1247402469);
            case ZenbeMex.PageVerticalAlignment.Justify:
                return StringTable.cgza(1247402454);
            default:
                return StringTable.cgza(1247402505);
        }
    }

    internal static int ParseChapterPageSeparator(string name)
    {
        return chapterPageSeparators.FindId(name);
    }

    internal static string FormatChapterPageSeparator(ZenbeMex.ChapterPageSeparator value)
    {
        return chapterPageSeparators.FindName((int)value);
    }

    internal static int ParseFootnotePosition(string name)
    {
        return footnotePositions.FindId(name);
    }

    internal static string FormatFootnotePosition(object value)
    {
        // A null value is returned as null without a lookup. Any other value is unboxed through
        // FootnotePosition to an int id.
        if (value == null)
            return null;

        return footnotePositions.FindName((int)(ZenbeMex.Notes.FootnotePosition)value);
    }

    internal static int ParseFootnoteNumberingRule(string name)
    {
        return footnoteNumberingRules.FindId(name);
    }

    internal static string FormatFootnoteNumberingRule(object value)
    {
        if (value == null)
            return null;

        return footnoteNumberingRules.FindName((int)(ZenbeMex.Notes.FootnoteNumberingRule)value);
    }

    internal static int ParseEndnoteNumberingRule(string name)
    {
        return endnoteNumberingRules.FindId(name);
    }

    internal static string FormatEndnoteNumberingRule(object value)
    {
        if (value == null)
            return null;

        // Uses the same FootnoteNumberingRule cast as the footnote method, but looks the id up in
        // the endnote table, which only holds ids 0 and 1.
        return endnoteNumberingRules.FindName((int)(ZenbeMex.Notes.FootnoteNumberingRule)value);
    }

    internal static int ParseDecimalNumberStyle(string name)
    {
        return decimalNumberStyles.FindId(name);
    }

    internal static string FormatDecimalNumberStyle(object value)
    {
        if (value == null)
            return null;

        return decimalNumberStyles.FindName((int)(ZenbeMex.NumberStyle)value);
    }

    internal static int ParseListNumberStyle(string name)
    {
        return listNumberStyles.FindId(name);
    }

    internal static string FormatListNumberStyle(object value)
    {
        if (value == null)
            return null;

        return listNumberStyles.FindName((int)(ZenbeMex.NumberStyle)value);
    }

    internal static int ParseSectionLayoutMode(string name)
    {
        return sectionLayoutModes.FindId(name);
    }

    internal static string FormatSectionLayoutMode(ZenbeMex.SectionLayoutMode value)
    {
        return sectionLayoutModes.FindName((int)value);
    }

    /// <summary>
    /// Field codes are plain ints, so neither direction needs an enum cast.
    /// </summary>
    internal static int ParseFieldCode(string name)
    {
        return fieldCodes.FindId(name);
    }

    internal static string FormatFieldCode(int value)
    {
        return fieldCodes.FindName(value);
    }

    internal static bool IsFieldCodeDefined(int value)
    {
        return fieldCodes.ContainsId(value);
    }

    /// <summary>
    /// Each table is created once, together with the class, and only the static constructor adds
    /// entries to it.
    /// </summary>
    private static readonly SymbolTable sectionStarts = new SymbolTable();
    private static readonly SymbolTable lineNumberRestarts = new SymbolTable();
    private static readonly SymbolTable numberStyles = new SymbolTable();
    private static readonly SymbolTable chapterPageSeparators = new SymbolTable();
    private static readonly SymbolTable footnotePositions = new SymbolTable();
    private static readonly SymbolTable footnoteNumberingRules = new SymbolTable();
    private static readonly SymbolTable endnoteNumberingRules = new SymbolTable();
    private static readonly SymbolTable decimalNumberStyles = new SymbolTable();
    private static readonly SymbolTable listNumberStyles = new SymbolTable();
    private static readonly SymbolTable sectionLayoutModes = new SymbolTable();
    private static readonly SymbolTable fieldCodes = new SymbolTable();
}
