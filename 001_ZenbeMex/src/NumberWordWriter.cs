/*
 * Turns numbers into words, in cardinal or ordinal form, from fixed string tables.
 * AppendNumberSplit spells values up to 99. It builds 70–79 as the sixty word plus 10–19, and
 * 80–99 from the eighty word plus a remainder. AppendNumber adds the hundred word, with a
 * multiplier word in front unless the number is 1. FormatGroup maps group numbers 1 to 3 to names.
 * The private helpers share the unit and tens tables, and compound tens words always take the
 * cardinal form.
 */
using System;
using System.Text;
internal sealed class NumberWordWriter : NumberWordFormatter
{
    public NumberWordWriter()
    {
    }

    /// <summary>
    /// Sixteen entries indexed by number - 1, so GetUnit covers 1 through 16, and
    /// FormatBelowSeventy uses this table directly for any value under 17.
    /// </summary>
    private static readonly string[] CardinalUnits = new string[]{StringTable2.Lookup(-2076925664), StringTable2.Lookup(-2076925601), StringTable2.Lookup(-2076925612), StringTable2.Lookup(-2076918122), StringTable2.Lookup(-2076925632), StringTable2.Lookup(-2076888004), StringTable2.Lookup(-2076925571), StringTable2.Lookup(-2076925590), StringTable2.Lookup(-2076925593), StringTable2.Lookup(-2076925540), StringTable2.Lookup(-2076918058), StringTable2.Lookup(-2076925558), StringTable2.Lookup(-2076925562), StringTable2.Lookup(-2076925519), StringTable2.Lookup(-2076918044), StringTable2.Lookup(-2076925534)};

    /// <summary>
    /// Ordinal counterpart of CardinalUnits, entry for entry, used when isCardinal is false.
    /// </summary>
    private static readonly string[] OrdinalUnits = new string[]{StringTable2.Lookup(-2076925474), StringTable2.Lookup(-2076925495), StringTable2.Lookup(-2076925446), StringTable2.Lookup(-2076925462), StringTable2.Lookup(-2076925926), StringTable2.Lookup(-2076925942), StringTable2.Lookup(-2076925948), StringTable2.Lookup(-2076925899), StringTable2.Lookup(-2076925914), StringTable2.Lookup(-2076925865), StringTable2.Lookup(-2076925887), StringTable2.Lookup(-2076925837), StringTable2.Lookup(-2076925844), StringTable2.Lookup(-2076925796), StringTable2.Lookup(-2076925822), StringTable2.Lookup(-2076925774)};

    /// <summary>
    /// Six entries indexed by tens - 1, covering 10 to 60; values of 70 and above are composed from
    /// entry 6.
    /// </summary>
    private static readonly string[] CardinalTens = new string[]{StringTable2.Lookup(-2076925540), StringTable2.Lookup(-2076925789), StringTable2.Lookup(-2076925729), StringTable2.Lookup(-2076925750), StringTable2.Lookup(-2076925701), StringTable2.Lookup(-2076925717)};

    private static readonly string[] OrdinalTens = new string[]{StringTable2.Lookup(-2076925865), StringTable2.Lookup(-2076925724), StringTable2.Lookup(-2076925164), StringTable2.Lookup(-2076925180), StringTable2.Lookup(-2076925142), StringTable2.Lookup(-2076925089)};

    /// <summary>
    /// FormatGroup indexes by group - 1, so only groups 1 to 3 are valid and any other value throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static readonly string[] GroupNames = new string[]{StringTable2.Lookup(-2076925107), StringTable2.Lookup(-2076922121), StringTable2.Lookup(-2076925063)};

    internal override void AppendNumberSplit(StringBuilder builder, int number, int scale, bool isCardinal, bool hasPrefix, bool isCompound, bool isFinal, System.Collections.Generic.List<int> groups, int groupIndex)
    {
        // A zero part appends nothing, so empty positions inside a larger number leave no word
        // behind.
        if (number == 0)
        {
            return;
        }

        int tens = number / 10;
        int units = number - 10 * tens;
        if (number < 70)
        {
            // A lone 1 that is ordinal, has no prefix and is not compound uses a dedicated word
            // instead of the units table.
            if (number == 1 && !isCardinal && !hasPrefix && !isCompound)
            {
                this.AppendWord(builder, StringTable2.Lookup(-2076925078), true);
                return;
            }

            this.AppendWord(builder, FormatBelowSeventy(number, isCardinal), true);
            return;
        }

        if (number < 80)
        {
            // Example, 71: units is 1 and tens is passed as 7, so GetTensJoiner picks its second
            // joiner. 71 - 60 = 11 is then spelled from unit entry 11, after the cardinal tens
            // word for 6.
            this.AppendWord(builder, GetTens(6, true) + GetTensJoiner(7, units) + FormatBelowSeventy(number - 60, isCardinal), true);
            return;
        }

        if (number == 80)
        {
            // Exactly 80 chooses among three words, and isFinal takes priority over isCompound.
            this.AppendWord(builder, isFinal ? StringTable2.Lookup(-2076925006) : isCompound ? StringTable2.Lookup(-2076925043) : StringTable2.Lookup(-2076925084), true);
            return;
        }

        // Example, 91: tens is 9, which is above 7, so the first joiner is used, followed by 91 -
        // 80 = 11 from the units table. For 85 the result is the eighty word, the first joiner and
        // unit 5.
        this.AppendWord(builder, StringTable2.Lookup(-2076925043) + GetTensJoiner(tens, units) + FormatBelowSeventy(number - 80, isCardinal), true);
    }

    internal override void AppendNumber(StringBuilder builder, int number, bool isCardinal, bool isFollowed, bool hasPrefix, bool isCompound, bool isFinal, System.Collections.Generic.List<int> groups, int groupIndex)
    {
        // The hundred word takes its cardinal branch when the number is cardinal or followed by
        // more digits. Example: 3 gives unit 3 plus the hundred word, while 1 gives the hundred
        // word alone.
        bool isFeminine = isCardinal | isFollowed;
        if (number != 1)
        {
            this.AppendWord(builder, GetUnit(number, true), true);
        }

        this.AppendWord(builder, GetHundredWord(number, isFeminine, isFollowed), true);
    }

    internal override void AppendConjunction(StringBuilder builder)
    {
        // A trailing 'e' is dropped before the conjunction is appended. The builder must be
        // non-empty, because an empty one makes the index -1 and throws.
        if (builder[builder.Length - 1] == 'e')
        {
            builder.Length--;
        }

        base.AppendConjunction(builder);
    }

    protected override string GetConjunction()
    {
        return StringTable2.Lookup(-2076925018);
    }

    internal override bool HasSpecialForm()
    {
        return false;
    }

    internal override string GetNegativeWord()
    {
        return StringTable2.Lookup(-2076905667);
    }

    internal override string GetSignWord(bool negative)
    {
        return StringTable2.Lookup(-2076924973);
    }

    internal override string FormatGroup(int group, bool isCardinal, int index, System.Collections.Generic.List<int> groups)
    {
        return GroupNames[group - 1];
    }

    protected override string[] GetUnitWords()
    {
        throw new NotImplementedException(StringTable2.Lookup(-2076924984));
    }

    protected override string[] GetAlternateUnitWords()
    {
        throw new NotImplementedException(StringTable2.Lookup(-2076925437));
    }

    protected override string[] GetTensWords()
    {
        throw new NotImplementedException(StringTable2.Lookup(-2076925371));
    }

    protected override string[] GetAlternateTensWords()
    {
        throw new NotImplementedException(StringTable2.Lookup(-2076925253));
    }

    /// <summary>
    /// The number must be in 1 to 16; 0 or 17 falls outside the 16-entry tables and throws.
    /// </summary>
    private static string GetUnit(int number, bool isCardinal)
    {
        int index = number - 1;
        if (!isCardinal)
        {
            return OrdinalUnits[index];
        }

        return CardinalUnits[index];
    }

    private static string GetTens(int tens, bool isCardinal)
    {
        int index = tens - 1;
        if (!isCardinal)
        {
            return OrdinalTens[index];
        }

        return CardinalTens[index];
    }

    /// <summary>
    /// Ordinal requests always get one fixed word. Cardinal requests get one word when the number
    /// is 1 or more digits follow, and another word otherwise.
    /// </summary>
    private static string GetHundredWord(int number, bool isCardinal, bool isFollowed)
    {
        if (!isCardinal)
        {
            return StringTable2.Lookup(-2076925192);
        }

        if (number == 1 || isFollowed)
        {
            return StringTable2.Lookup(-2076887335);
        }

        return StringTable2.Lookup(-2076925207);
    }

    private static string GetTensJoiner(int tens, int units)
    {
        // The second joiner is used only when tens is 7 or less and units is exactly 1 (21, 31 …
        // 71). Every other combination gets the first joiner.
        if (tens > 7 || units != 1)
        {
            return StringTable2.Lookup(-2076875419);
        }

        return StringTable2.Lookup(-2076925211);
    }

    private static string FormatBelowSeventy(int number, bool isCardinal)
    {
        // Zero or a negative remainder yields an empty string, so callers can append the result
        // unconditionally.
        if (number <= 0)
        {
            return string.Empty;
        }

        if (number < 17)
        {
            return GetUnit(number, isCardinal);
        }

        // Example, 42: tens is 4 and units is 2, giving the cardinal tens entry 4, the joiner, and
        // unit 2 in the requested form. For 40 the remainder is 0, so only the tens entry is
        // returned, in the requested form.
        if (number < 70)
        {
            var tens = number / 10;
            number -= 10 * tens;
            if (number == 0)
            {
                return GetTens(tens, isCardinal);
            }

            return GetTens(tens, true) + GetTensJoiner(tens, number) + GetUnit(number, isCardinal);
        }

        // Values of 70 and above are not handled here and yield an empty string; callers subtract
        // 60 or 80 first.
        return string.Empty;
    }
}
