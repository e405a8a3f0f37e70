/*
 * Supplies one language's number words to NumberWordsBase through overrides. These cover ones and
 * tens tables, special forms for 1, 2 and 8, plural forms picked by the last two digits, and scale
 * words and suffixes for large numbers. The ordinal lookups return the same tables as the cardinal
 * ones, so ordinals use the same words. Every word comes from StringTable, and the word for signs
 * is the same for both signs.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class NumberWordsConverter : NumberWordsBase
{
    public NumberWordsConverter()
    {
    }

    /// <summary>
    /// Holds nineteen entries, returned for both cardinal and ordinal lookups.
    /// </summary>
    private static readonly string[] sOnesWords = new string[]
    {
        StringTable.GetString(1247112250), StringTable.GetString(1247112240), StringTable.GetString(1247112238),
        StringTable.GetString(1247112219), StringTable.GetString(1247112215), StringTable.GetString(1247112195),
        StringTable.GetString(1247110140), StringTable.GetString(1247110115), StringTable.GetString(1247110105),
        StringTable.GetString(1247110090), StringTable.GetString(1247110087), StringTable.GetString(1247110070),
        StringTable.GetString(1247110052), StringTable.GetString(1247110025), StringTable.GetString(1247110015),
        StringTable.GetString(1247109987), StringTable.GetString(1247109966), StringTable.GetString(1247109933),
        StringTable.GetString(1247109907)
    };

    /// <summary>
    /// Holds eight tens entries, also reused for ordinals.
    /// </summary>
    private static readonly string[] sTensWords = new string[]
    {
        StringTable.GetString(1247109884), StringTable.GetString(1247109861), StringTable.GetString(1247109846),
        StringTable.GetString(1247109830), StringTable.GetString(1247109814), StringTable.GetString(1247109785),
        StringTable.GetString(1247109760), StringTable.GetString(1247109746)
    };

    protected override void AppendUnits(StringBuilder builder, int value, int scale, bool feminine, bool standalone,
        bool ordinal, bool exact, List<int> groups, int count)
    {
        string word = GetUnitsWord(value, feminine, exact, count, standalone);
        NumberWordsBase.AppendWord(builder, word, true, WordSeparator());
    }

    protected override void AppendTens(StringBuilder builder, int value, int scale, bool feminine, bool standalone,
        bool ordinal, bool exact, List<int> groups, int count)
    {
        // Uses the three-argument AppendWord rather than the WordSeparator overload that units and
        // compounds use.
        AppendWord(builder, GetTensWord(value, feminine), true);
    }

    protected override void AppendCompound(StringBuilder builder, int tens, int units, int scale, bool feminine,
        bool standalone, bool ordinal, bool exact, List<int> groups, int count)
    {
        // The units part is built with count 0 and standalone true. So inside a compound it
        // never takes the counted forms, and 1 keeps its regular form.
        string word = GetTensWord(tens, feminine) + StringTable.GetString(1247109723) + GetUnitsWord(units, feminine, exact, 0, true);
        NumberWordsBase.AppendWord(builder, word, true, WordSeparator());
    }

    private string GetUnitsWord(int value, bool feminine, bool exact, int count, bool standalone)
    {
        // The cases are checked in order: a positive count wins first; then, unless exact is set,
        // 1 without standalone and 8 take special forms; otherwise the base unit word is used.
        if (count > 0)
            return GetCountedWord(value, feminine, count);

        if (!exact)
        {
            if (value == 1 && !standalone)
                return StringTable.GetString(1247109716);

            if (value == 8)
                return StringTable.GetString(1247109696);
        }

        return GetUnitWord(value, feminine);
    }

    private string GetCountedWord(int value, bool feminine, int count)
    {
        switch (value)
        {
            case 1:
                // For 1, a count of 2 or more picks one form and any lower count, including 0,
                // picks the other; the form for 2 ignores feminine.
                if (count >= 2)
                    return StringTable.GetString(1247118107);
                return StringTable.GetString(1247024185);
            case 2:
                return StringTable.GetString(1247109693);
            default:
                return GetUnitWord(value, feminine);
        }
    }

    internal override void AppendSpokenForm(StringBuilder builder, int value, bool feminine, bool standalone,
        bool ordinal, bool exact, bool last, List<int> groups, int count)
    {
        // Always takes the counted word with count 0 and feminine set, so 1 gets its lower-count
        // form; the suffix then depends only on whether value is 1.
        AppendWord(builder, GetCountedWord(value, true, 0), true);
        AppendWord(builder, GetSpokenSuffix(value), true);
    }

    private static string GetSpokenSuffix(int value)
    {
        if (value != 1)
            return StringTable.GetString(1247109678);

        return StringTable.GetString(1247109659);
    }

    protected override string JoinWord()
    {
        return string.Empty;
    }

    protected override string NegativeWord()
    {
        return StringTable.GetString(1247032340);
    }

    internal override bool HasPluralForms()
    {
        return true;
    }

    internal override string AndWord()
    {
        return StringTable.GetString(1247109652);
    }

    internal override string GetSignWord(bool negative)
    {
        // Returns the same word whether negative is true or false.
        return StringTable.GetString(1247024752);
    }

    internal override string GetPluralForm(int form, bool feminine, int value, List<int> groups)
    {
        switch (form)
        {
            case 1:
                // Form 1 is picked by the last two digits: 101 and 102 give the first word, 300
                // and 121 the second, and 115 the third. A negative value such as -5 leaves a
                // remainder of -5 and also gets the third word.
                int lastTwoDigits = value % 100;
                if (lastTwoDigits == 1 || lastTwoDigits == 2)
                    return StringTable.GetString(1247109633);
                if (lastTwoDigits == 0 || lastTwoDigits >= 20)
                    return StringTable.GetString(1247109631);
                return StringTable.GetString(1247109610);
            case 2:
                return StringTable.GetString(1247115698);
            case 3:
                return StringTable.GetString(1247121839);
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1247109600));
        }
    }

    internal override string GetLargeNumberWords(long value, bool ordinal)
    {
        // Non-ordinal values above 1 take the plural scale word; 1, smaller values and ordinals
        // fall back to the base.
        if (UsesPluralScale(value, ordinal))
            return StringTable.GetString(1247109597);

        return base.GetLargeNumberWords(value, ordinal);
    }

    internal override string GetLargeNumberSuffix(long value, bool ordinal)
    {
        if (UsesPluralScale(value, ordinal))
        {
            // Within the plural scale, values of 1,000,000 and up take one suffix and values from
            // 2 to 999,999 take the other.
            if (value >= 1000000L)
                return StringTable.GetString(1247109579);
            return StringTable.GetString(1247109568);
        }

        return base.GetLargeNumberSuffix(value, ordinal);
    }

    private static bool UsesPluralScale(long value, bool ordinal)
    {
        return !ordinal && value > 1L;
    }

    protected override string[] OnesWords()
    {
        return sOnesWords;
    }

    protected override string[] OrdinalOnesWords()
    {
        return sOnesWords;
    }

    protected override string[] TensWords()
    {
        return sTensWords;
    }

    protected override string[] OrdinalTensWords()
    {
        return sTensWords;
    }
}
