/*
 * Turns whole numbers, and doubles with a two-digit fraction, into words. A formatter is chosen
 * from the culture name for a language. Build then asks that formatter for a prefix, either a sign
 * word or group words, and a suffix, and capitalizes the first letter when required. Group words
 * come from BuildGroups, which walks the list from DigitGrouping.agmf and hands nonzero entries to
 * AppendHundreds. All wording choices are left to the formatter.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

internal sealed class NumberToWords2
{
    private readonly NumberWordFormatter formatter;

    private NumberToWords2(NumberWordFormatter formatter)
    {
        this.formatter = formatter;
    }

    internal static string ToWords(long number, bool cardinal, bool capitalize, LanguageId language)
    {
        return Build(number, cardinal, capitalize, language).ToString();
    }

    public static string ToWords(double value)
    {
        return ToWords(value, LanguageId.LanguageNotSet);
    }

    public static string ToWords(double value, LanguageId language)
    {
        // Casting truncates toward zero, so 12.34 gives whole 12 and -12.34 gives -12. Cents comes
        // from efpo applied to the remaining fraction times 100.
        long whole = (long)value;
        int cents = MathUtil.efpo((value - whole) * 100d);
        // A cents result of 100 or -100 is carried into whole: cents / 100 adds 1 or -1, and cents
        // is reset to zero.
        if (cents == 100 || cents == -100)
        {
            whole += cents / 100;
            cents = 0;
        }
        StringBuilder builder = Build(whole, true, false, language);
        // The whole part is written in cardinal words, and the word from GetNegativeWord is placed
        // between spaces after it. Cents follows as digits from dxgo, then a string-table suffix.
        builder.Append(' ').Append(GetFormatter(language).GetNegativeWord()).Append(' ');
        builder.Append(NumberFormatter3.dxgo((long)cents));
        builder.Append(StringTable2.Lookup(-2076949375));
        return builder.ToString();
    }

    private static StringBuilder Build(long number, bool cardinal, bool capitalize, LanguageId language)
    {
        NumberToWords2 converter = new NumberToWords2(GetFormatter(language));
        return Build(number, cardinal, capitalize, converter);
    }

    private static StringBuilder Build(long number, bool cardinal, bool capitalize, NumberToWords2 converter)
    {
        // Zero is written with the formatter's sign word alone instead of going through
        // BuildGroups.
        StringBuilder builder = number == 0L
            ? new StringBuilder(converter.formatter.GetSignWord(cardinal))
            : converter.BuildGroups(number, cardinal);
        builder.Insert(0, converter.formatter.FormatLong(number, cardinal));
        builder.Append(converter.formatter.FormatLongAlternate(number, cardinal));
        // && binds looser than |, so the test is Length > 0 and (HasFeminineForm() or capitalize).
        // The non-short-circuit | always calls HasFeminineForm, and the length check prevents
        // indexing an empty builder.
        if (builder.Length > 0 && converter.formatter.HasFeminineForm() | capitalize)
        {
            builder[0] = char.ToUpper(builder[0]);
        }
        return builder;
    }

    private StringBuilder BuildGroups(long number, bool cardinal)
    {
        StringBuilder builder = new StringBuilder();
        List<int> groups = DigitGrouping.agmf(number, 3);
        // Entries are visited from the last index down to 1, and index 0 is handled after the
        // loop. Zero entries write nothing.
        for (int index = groups.Count - 1; index > 0; index--)
        {
            int group = groups[index];
            if (group != 0)
            {
                // An entry equal to 1 skips its hundreds words unless the formatter has a special
                // form, but it still gets a group word from FormatGroup.
                if (group != 1 || formatter.HasSpecialForm())
                {
                    if (formatter.IsSupported(number))
                    {
                        // hasHigherGroup is true whenever an entry exists above this index,
                        // whether or not that entry is zero.
                        bool hasHigherGroup = index < groups.Count - 1;
                        this.AppendHundreds(builder, group, true, hasHigherGroup, true, cardinal, groups, index);
                    }
                }
                formatter.AppendWord(builder, formatter.FormatGroup(index, cardinal, group, groups), formatter.IsOmitted(cardinal, group, groups, index));
            }
        }
        // A zero entry at index 0 writes only a conjunction, and only for non-cardinal output. A
        // nonzero entry goes to AppendHundreds with leading set to cardinal and isGroup false.
        if (groups[0] == 0)
        {
            if (!cardinal)
            {
                formatter.AppendConjunction(builder);
            }
        }
        else
        {
            this.AppendHundreds(builder, groups[0], cardinal, groups.Count > 1, false, cardinal, groups, 0);
        }
        return builder;
    }

    private void AppendHundreds(StringBuilder builder, int value, bool leading, bool hasHigherGroup, bool isGroup, bool cardinal, List<int> groups, int groupIndex)
    {
        // Splits value into hundreds and a remainder. For 345, hundreds is 3 and the remainder is
        // 45, so AppendNumber receives 3 with a flag that a remainder follows, and
        // AppendNumberSplit receives 45. For 45, hundreds is 0, so AppendNumber is skipped but
        // AppendNumberSplit still runs.
        int hundreds = value / 100;
        value -= 100 * hundreds;
        if (hundreds != 0)
        {
            formatter.AppendNumber(builder, hundreds, leading, value != 0, hasHigherGroup, isGroup, cardinal, groups, groupIndex);
        }
        formatter.AppendNumberSplit(builder, value, hundreds, leading, hundreds != 0 | hasHigherGroup, isGroup, cardinal, groups, groupIndex);
    }

    private static NumberWordFormatter GetFormatter(LanguageId language)
    {
        CultureInfo culture;
        // The language value is used as a culture identifier. Any exception from GetCultureInfo
        // falls back to the culture from CultureLookup.bebd.
        try
        {
            culture = CultureInfo.GetCultureInfo((int)language);
        }
        catch
        {
            culture = CultureLookup.bebd();
        }
        return GetFormatter(culture.Name);
    }

    private static NumberWordFormatter GetFormatter(string cultureName)
    {
        // The culture name is compared against string-table entries group by group, and the first
        // group that matches decides the formatter. A name that matches no group gets
        // NumberWordFormatter2.
        if (IsAnyOf(cultureName, -2076874083, -2076905614, -2076905574, -2076905538, -2076905562, -2076905522, -2076896260, -2076905971))
        {
            return new NumberWordWriter();
        }
        if (IsAnyOf(cultureName, -2076874128, -2076905857, -2076905877, -2076905881, -2076905837, -2076905841))
        {
            return new ListNumberFormatter2();
        }
        if (IsAnyOf(cultureName, -2076874063, -2076908606, -2076908546))
        {
            return new NumeralNames();
        }
        if (IsAnyOf(cultureName, -2076874138, -2076908093, -2076908033, -2076908053, -2076908057, -2076908525, -2076908529,
            -2076908485, -2076908489, -2076908509, -2076908449, -2076908469, -2076908473, -2076908429, -2076908433,
            -2076908389, -2076908393, -2076908413, -2076908353, -2076949314, -2076908372, -2076908328))
        {
            return new NumberToWords();
        }
        if (IsAnyOf(cultureName, -2076906141, -2076906086))
        {
            return new RussianFormat();
        }
        if (IsAnyOf(cultureName, -2076874109, -2076906405, -2076906409))
        {
            return new ItalianFormat();
        }
        if (IsAnyOf(cultureName, -2076906488))
        {
            return new PolishFormat();
        }
        if (IsAnyOf(cultureName, -2076906468))
        {
            return new OrdinalWordFormatter();
        }
        if (IsAnyOf(cultureName, -2076908586))
        {
            return new SwedishFormat();
        }
        if (IsAnyOf(cultureName, -2076908962))
        {
            return new CountWordFormatter();
        }
        if (IsAnyOf(cultureName, -2076906773))
        {
            return new EnglishNumberFormatter();
        }
        if (IsAnyOf(cultureName, -2076909157))
        {
            return new NumberTextBuilder();
        }
        return new NumberWordFormatter2();
    }

    /// <summary>
    /// Compares with string ==, which is ordinal and case-sensitive, and looks up each key again on
    /// every call.
    /// </summary>
    private static bool IsAnyOf(string cultureName, params int[] keys)
    {
        foreach (int key in keys)
        {
            if (cultureName == StringTable2.Lookup(key))
            {
                return true;
            }
        }
        return false;
    }
}
