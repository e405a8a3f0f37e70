/*
 * Defines the building blocks for reading date format strings. The static constructor fills a set
 * of token characters and an ordered table of rules, each tying a FormatTokenKind to a pattern
 * string looked up from StringTable2 and an isStandard flag. FormatTokenValue represents one
 * parsed piece, either a field kind or a literal run of text. Because both tables are assigned in
 * the static constructor, they are ready before any member of the class is first used.
 */
using System.Runtime.CompilerServices;
internal static partial class DateFormatTokens
{
    static DateFormatTokens()
    {
        // Upper and lower case are separate entries ('M' and 'm', 'H' and 'h'), matching the
        // separate month and minute kinds and the 24-hour and 12-hour kinds in Rules. The
        // backslash is the ninth entry.
        TokenChars = new char[] { 'y', 'M', 'd', 'H', 'h', 'm', 's', 't', '\\' };
        // The 29 rules are grouped by field in this order: year, month, day name and day, 24-hour,
        // 12-hour, minute, second, then AmPm. Within each field the kinds run from the widest
        // form, such as FourDigitYear or FullMonthName, down to the bare kind, and some kinds have
        // two rules with different patterns. Every rule has isStandard true except the final AmPm
        // rule, which has false. Keep this grouping when adding a rule.
        Rules = new DateFormatTokens.FormatTokenRule[]
        {
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.FourDigitYear, StringTable2.Lookup(-2076956664), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.FourDigitYear, StringTable2.Lookup(-2076956667), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitYear, StringTable2.Lookup(-2076956622), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitYear, StringTable2.Lookup(-2076956631), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Year, StringTable2.Lookup(-2076887218), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Year, StringTable2.Lookup(-2076887426), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.FullMonthName, StringTable2.Lookup(-2076956640), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.AbbreviatedMonthName, StringTable2.Lookup(-2076956579), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitMonth, StringTable2.Lookup(-2076956597), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Month, StringTable2.Lookup(-2076887266), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.FullDayName, StringTable2.Lookup(-2076956606), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.FullDayName, StringTable2.Lookup(-2076956545), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.AbbreviatedDayName, StringTable2.Lookup(-2076956556), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.AbbreviatedDayName, StringTable2.Lookup(-2076956574), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitDay, StringTable2.Lookup(-2076956520), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitDay, StringTable2.Lookup(-2076956521), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Day, StringTable2.Lookup(-2076897081), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Day, StringTable2.Lookup(-2076887090), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitHour24, StringTable2.Lookup(-2076956530), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Hour24, StringTable2.Lookup(-2076887866), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitHour12, StringTable2.Lookup(-2076956539), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Hour12, StringTable2.Lookup(-2076887050), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitMinute, StringTable2.Lookup(-2076956484), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Minute, StringTable2.Lookup(-2076887530), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitSecond, StringTable2.Lookup(-2076956501), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.TwoDigitSecond, StringTable2.Lookup(-2076956510), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Second, StringTable2.Lookup(-2076887242), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.Second, StringTable2.Lookup(-2076887514), true),
            new DateFormatTokens.FormatTokenRule(DateFormatTokens.FormatTokenKind.AmPm, StringTable2.Lookup(-2076896320), false)
        };
    }
    /// <summary>
    /// Has no initializer; it is assigned only in the static constructor above. readonly fixes the
    /// array reference, but its elements could still be changed.
    /// </summary>
    private static readonly char[] TokenChars;
    private static readonly DateFormatTokens.FormatTokenRule[] Rules;
    /// <summary>
    /// One piece of a parsed format. The kind-only constructor leaves text null, while the text
    /// constructor always sets the kind to Literal and keeps the given string.
    /// </summary>
    private sealed class FormatTokenValue
    {
        private readonly DateFormatTokens.FormatTokenKind kind;
        private readonly string text;
        public FormatTokenValue(DateFormatTokens.FormatTokenKind kind)
        {
            this.kind = kind;
        }
        public FormatTokenValue(string text)
        {
            kind = DateFormatTokens.FormatTokenKind.Literal;
            this.text = text;
        }
    }
    /// <summary>
    /// Holds three values that cannot be reassigned after construction: the kind, the pattern text
    /// that stands for it, and whether the pattern counts as standard.
    /// </summary>
    private sealed class FormatTokenRule
    {
        private readonly DateFormatTokens.FormatTokenKind kind;
        private readonly string pattern;
        private readonly bool isStandard;
        public FormatTokenRule(DateFormatTokens.FormatTokenKind kind, string pattern, bool isStandard)
        {
            this.kind = kind;
            this.pattern = pattern;
            this.isStandard = isStandard;
        }
    }
}
