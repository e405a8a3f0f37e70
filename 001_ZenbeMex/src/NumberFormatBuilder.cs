/*
 * Builds number-format patterns from digit counts and assembles semicolon-separated section
 * formats from property entries. BuildPattern emits '0' for required digits, '#' for optional
 * ones, ',' between groups of three, and '.' followed by zeros for decimals.
 * BuildPatternWithDecimals appends a looked-up separator and exponent digits to that pattern.
 * ResolveSections resolves the values of matching entries as style names through StyleIndex, and
 * falls back to the default format for any section it cannot find.
 */
using System.Collections.Generic;
using System.Text;

internal static class NumberFormatBuilder
{
    /// <summary>
    /// The same three keys that ResolveSections looks up: the first two both feed the first
    /// section, and the third feeds the second.
    /// </summary>
    internal static readonly string[] SectionKeys = [StringTable2.Lookup(-2076309765), StringTable2.Lookup(-2076309781), StringTable2.Lookup(-2076296934)];

    internal static string BuildPattern(int integerDigits, int decimals, bool grouped)
    {
        StringBuilder builder = new StringBuilder();
        if (grouped)
        {
            // The leading group holds the digits left over from full groups of three, or a full
            // group when none are left over above three digits; for example, 7 digits give 1 plus
            // two groups of 000, and 6 digits give 000,000.
            int remainder = integerDigits > 3 && integerDigits % 3 == 0 ? 3 : integerDigits % 3;
            // With three or fewer digits, the pattern starts with '#' and pads the first group
            // with '#' to three places. So 0 digits give #,###, 1 gives #,##0 and 2 gives #,#00.
            // For 3 digits the remainder is 0, so the loop adds ,000 to give #,000.
            if (integerDigits <= 3)
            {
                builder.Append('#');
                if (integerDigits < 3)
                {
                    builder.Append(',');
                    builder.Append(new string('#', 3 - integerDigits));
                }
            }
            builder.Append(new string('0', remainder));
            integerDigits -= remainder;
            for (; integerDigits > 0; integerDigits -= 3)
            {
                builder.Append(',');
                builder.Append(new string('0', 3));
            }
        }
        else if (integerDigits > 0)
        {
            // An ungrouped pattern holds exactly integerDigits zeros, or a single '#' when the
            // count is zero or negative.
            builder.Append(new string('0', integerDigits));
        }
        else
        {
            builder.Append('#');
        }
        // Zero or negative decimals leave no decimal point at all.
        if (decimals > 0)
        {
            builder.Append('.');
            builder.Append(new string('0', decimals));
        }
        return builder.ToString();
    }

    internal static string BuildPatternWithDecimals(int integerDigits, int exponentDigits, int decimals, bool grouped)
    {
        // When exponentDigits is zero or negative, a second looked-up string is appended in place
        // of the exponent zeros.
        return $"{BuildPattern(integerDigits, decimals, grouped)}{StringTable2.Lookup(-2076296950)}{(exponentDigits > 0 ? new string('0', exponentDigits) : StringTable2.Lookup(-2076957806))}";
    }

    /// <summary>
    /// Null entries return defaultFormat alone. Otherwise the result has two sections, or three
    /// when both are found. With neither found it is default;default, and with both found it is
    /// first;second;default.
    /// </summary>
    internal static string ResolveSections(string defaultFormat, List<PropertyEntry2> entries, StyleIndex styles)
    {
        if (entries == null)
        {
            return defaultFormat;
        }
        StringBuilder builder = new StringBuilder();
        string first = FindValue(entries, [StringTable2.Lookup(-2076309765), StringTable2.Lookup(-2076309781)]);
        builder.Append(first != null ? FormatStyle(first, styles) : defaultFormat);
        builder.Append(';');
        string second = FindValue(entries, [StringTable2.Lookup(-2076296934)]);
        builder.Append(second != null ? FormatStyle(second, styles) : defaultFormat);
        if (first != null && second != null)
        {
            builder.Append(';');
            builder.Append(defaultFormat);
        }
        return builder.ToString();
    }

    /// <summary>
    /// A name that does not resolve to a FileNameFormatter yields an empty section, not the default
    /// format.
    /// </summary>
    private static string FormatStyle(string name, StyleIndex styles)
    {
        if (styles.LookupStyle(name, null) is not FileNameFormatter formatter)
        {
            return string.Empty;
        }
        return formatter.eiab();
    }

    /// <summary>
    /// Entries are scanned in list order with every key tried on each entry, so the earliest
    /// matching entry wins even when a later entry matches an earlier key.
    /// </summary>
    private static string FindValue(List<PropertyEntry2> entries, string[] keys)
    {
        if (entries == null)
        {
            return null;
        }
        foreach (PropertyEntry2 entry in entries)
        {
            foreach (string key in keys)
            {
                if (StringHelper.brpv(entry.dihr(), key))
                {
                    return entry.dihq();
                }
            }
        }
        return null;
    }
}
