internal sealed partial class CompressionRuleTables
{
    /// <summary>
    /// Maps each punctuation character to its PunctuationKind for simplified Chinese. This table
    /// uses only Opening and Closing and has no Middle entries.
    /// </summary>
    private static System.Collections.Generic.Dictionary<char, CompressionRuleTables.PunctuationKind> simplifiedChineseRules;
    /// <summary>
    /// Traditional Chinese table. Unlike the simplified one, it marks commas, full stops, colons
    /// and semicolons as Middle.
    /// </summary>
    private static System.Collections.Generic.Dictionary<char, CompressionRuleTables.PunctuationKind> traditionalChineseRules;
    /// <summary>
    /// Japanese table. Middle is used for the two middle dots (U+00B7 and U+30FB) and for the
    /// fullwidth colon and semicolon, while commas and full stops stay Closing.
    /// </summary>
    private static System.Collections.Generic.Dictionary<char, CompressionRuleTables.PunctuationKind> japaneseRules;

    /// <summary>
    /// Fills all three tables once, before the type is first used. Dictionary.Add throws on a
    /// duplicate key, so each character may appear only once per table. A repeat would make this
    /// constructor fail, and every later use of the type would then throw
    /// TypeInitializationException.
    /// </summary>
    static CompressionRuleTables()
    {
        simplifiedChineseRules = new System.Collections.Generic.Dictionary<char, CompressionRuleTables.PunctuationKind>();
        traditionalChineseRules = new System.Collections.Generic.Dictionary<char, CompressionRuleTables.PunctuationKind>();
        japaneseRules = new System.Collections.Generic.Dictionary<char, CompressionRuleTables.PunctuationKind>();
        // Curly quotes come in pairs: the left mark U+2018 or U+201C is Opening and the right mark
        // at the next code point is Closing. In every table, each Opening entry has such a Closing
        // partner.
        simplifiedChineseRules.Add('\u2018', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u2019', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u201C', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u201D', CompressionRuleTables.PunctuationKind.Closing);
        // U+2022 (bullet) is Closing here but Middle in the traditional table, so the same
        // character gets a different kind depending on the table.
        simplifiedChineseRules.Add('\u2022', CompressionRuleTables.PunctuationKind.Closing);
        // The ideographic comma and full stop are Closing in both the simplified and the Japanese
        // tables.
        simplifiedChineseRules.Add('\u3001', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u3002', CompressionRuleTables.PunctuationKind.Closing);
        // The CJK brackets from U+3008 to U+3017 alternate: even code points open and odd ones
        // close. U+3012 and U+3013 are not listed.
        simplifiedChineseRules.Add('\u3008', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u3009', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u300A', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u300B', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u300C', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u300D', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u300E', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u300F', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u3010', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u3011', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u3014', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u3015', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\u3016', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\u3017', CompressionRuleTables.PunctuationKind.Closing);
        // Among the fullwidth forms, parentheses and square and curly brackets open or close. The
        // exclamation mark, apostrophe, comma, full stop, colon and semicolon are all Closing.
        simplifiedChineseRules.Add('\uFF01', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF07', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF08', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\uFF09', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF0C', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF0E', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF1A', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF1B', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF3B', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\uFF3D', CompressionRuleTables.PunctuationKind.Closing);
        simplifiedChineseRules.Add('\uFF5B', CompressionRuleTables.PunctuationKind.Opening);
        simplifiedChineseRules.Add('\uFF5D', CompressionRuleTables.PunctuationKind.Closing);
        // U+00B8 is Closing in both the traditional and the Japanese tables and is absent from the
        // simplified one.
        traditionalChineseRules.Add('\u00B8', CompressionRuleTables.PunctuationKind.Closing);
        // The traditional table marks U+2022, U+2027 and the ideographic comma and full stop as
        // Middle.
        traditionalChineseRules.Add('\u2022', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\u2027', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\u3001', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\u3002', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\u3008', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u3009', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\u300A', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u300B', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\u300C', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u300D', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\u300E', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u300F', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\u3010', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u3011', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\u3014', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u3015', CompressionRuleTables.PunctuationKind.Closing);
        // U+301D and U+301E, the double prime quotation marks, appear only in the traditional
        // table.
        traditionalChineseRules.Add('\u301D', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\u301E', CompressionRuleTables.PunctuationKind.Closing);
        // Small form variants: U+FE50 and U+FE51 are Closing, U+FE52 is Middle, and the small
        // parentheses U+FE59 and U+FE5A open and close.
        traditionalChineseRules.Add('\uFE50', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\uFE51', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\uFE52', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\uFE59', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\uFE5A', CompressionRuleTables.PunctuationKind.Closing);
        traditionalChineseRules.Add('\uFF08', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\uFF09', CompressionRuleTables.PunctuationKind.Closing);
        // The fullwidth comma, full stop, colon and semicolon are Middle here, whereas the
        // simplified table has all four as Closing.
        traditionalChineseRules.Add('\uFF0C', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\uFF0E', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\uFF1A', CompressionRuleTables.PunctuationKind.Middle);
        traditionalChineseRules.Add('\uFF1B', CompressionRuleTables.PunctuationKind.Middle);
        // This table has the fullwidth curly brackets but not the fullwidth square brackets that
        // the other two tables list.
        traditionalChineseRules.Add('\uFF5B', CompressionRuleTables.PunctuationKind.Opening);
        traditionalChineseRules.Add('\uFF5D', CompressionRuleTables.PunctuationKind.Closing);
        // U+FF64, the halfwidth ideographic comma, is only in the traditional table.
        traditionalChineseRules.Add('\uFF64', CompressionRuleTables.PunctuationKind.Closing);
        // Both U+00B7 and U+30FB (katakana middle dot) are Middle, so the Japanese table has two
        // separate middle-dot entries.
        japaneseRules.Add('\u00B7', CompressionRuleTables.PunctuationKind.Middle);
        japaneseRules.Add('\u00B8', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u2018', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u2019', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u201C', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u201D', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u3001', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u3002', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u3008', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u3009', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u300A', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u300B', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u300C', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u300D', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u300E', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u300F', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u3010', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u3011', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u3014', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\u3015', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\u30FB', CompressionRuleTables.PunctuationKind.Middle);
        japaneseRules.Add('\uFF08', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\uFF09', CompressionRuleTables.PunctuationKind.Closing);
        // The fullwidth comma and full stop are Closing, while the fullwidth colon and semicolon
        // just below are Middle.
        japaneseRules.Add('\uFF0C', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\uFF0E', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\uFF1A', CompressionRuleTables.PunctuationKind.Middle);
        japaneseRules.Add('\uFF1B', CompressionRuleTables.PunctuationKind.Middle);
        japaneseRules.Add('\uFF3B', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\uFF3D', CompressionRuleTables.PunctuationKind.Closing);
        japaneseRules.Add('\uFF5B', CompressionRuleTables.PunctuationKind.Opening);
        japaneseRules.Add('\uFF5D', CompressionRuleTables.PunctuationKind.Closing);
    }

    /// <summary>
    /// Instances carry no state of their own. The tables are static and shared, and creating an
    /// instance first runs the static constructor if it hasn't run yet.
    /// </summary>
    public CompressionRuleTables()
    {
    }
}
