/*
 * Overrides NumberWordsBase hooks to spell numbers, supplying word tables and per-word choices,
 * with every word taken from StringTable. Most choices follow one context rule: an independent
 * number, or a later group for which IsFollowedByGroup is false, gets one form; group 0 gets
 * another; and a later group still followed by another gets an alternate table or a separate
 * ending. AppendCardinal, AppendOrdinal and AppendCompound pair that word choice with a separator
 * decision from ShouldSeparate. AppendUnit, GetGroupPrefix and GetGroupEnding build a group's
 * scale word, and GetQuantityWord picks the scale word by count.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class NumeralFormatter : NumberWordsBase
{
    public NumeralFormatter()
    {
    }

    /// <summary>
    /// Nineteen entries, read in the shown code only through GetOrdinalMasculineFormsTable, so the
    /// base class decides how it is indexed.
    /// </summary>
    private static readonly string[] ordinalMasculineForms = new string[]
    {
        StringTable.GetString(1247113302), StringTable.GetString(1247113282), StringTable.GetString(1247113272),
        StringTable.GetString(1247113269), StringTable.GetString(1247113248), StringTable.GetString(1247113233),
        StringTable.GetString(1247113216), StringTable.GetString(1247115251), StringTable.GetString(1247115247),
        StringTable.GetString(1247115216), StringTable.GetString(1247115193), StringTable.GetString(1247115174),
        StringTable.GetString(1247115149), StringTable.GetString(1247115114), StringTable.GetString(1247115093),
        StringTable.GetString(1247115058), StringTable.GetString(1247115039), StringTable.GetString(1247115000),
        StringTable.GetString(1247114971)
    };

    private static readonly string[] cardinalForms = new string[]
    {
        StringTable.GetString(1247114936), StringTable.GetString(1247123448), StringTable.GetString(1247114921),
        StringTable.GetString(1247114916), StringTable.GetString(1247114902), StringTable.GetString(1247114885),
        StringTable.GetString(1247114864), StringTable.GetString(1247114851), StringTable.GetString(1247114840),
        StringTable.GetString(1247114823), StringTable.GetString(1247114798), StringTable.GetString(1247114782),
        StringTable.GetString(1247114767), StringTable.GetString(1247114751), StringTable.GetString(1247114734),
        StringTable.GetString(1247114709), StringTable.GetString(1247114693), StringTable.GetString(1247114667),
        StringTable.GetString(1247114650)
    };

    /// <summary>
    /// Eight entries each, like the tables below, passed to the base class through the table
    /// getters.
    /// </summary>
    private static readonly string[] tensForms = new string[]
    {
        StringTable.GetString(1247114617), StringTable.GetString(1247114596), StringTable.GetString(1247114567),
        StringTable.GetString(1247114528), StringTable.GetString(1247114497), StringTable.GetString(1247114464),
        StringTable.GetString(1247114437), StringTable.GetString(1247114404)
    };

    private static readonly string[] hundredsForms = new string[]
    {
        StringTable.GetString(1247114365), StringTable.GetString(1247114348), StringTable.GetString(1247114322),
        StringTable.GetString(1247114311), StringTable.GetString(1247114278), StringTable.GetString(1247112187),
        StringTable.GetString(1247112158), StringTable.GetString(1247112115)
    };

    /// <summary>
    /// Indexed as value - 1 by GetOrdinalWord, so this path accepts only values 1 to 9.
    /// </summary>
    private static readonly string[] ordinalAlternateForms = new string[]
    {
        StringTable.GetString(1247112074), StringTable.GetString(1247112055), StringTable.GetString(1247112038),
        StringTable.GetString(1247112020), StringTable.GetString(1247111993), StringTable.GetString(1247111966),
        StringTable.GetString(1247111921), StringTable.GetString(1247111882), StringTable.GetString(1247111853)
    };

    /// <summary>
    /// Indexed as value - 1 by GetCardinalWord, covering 1 to 19; its third entry uses the same
    /// string id as the third of ordinalMasculineForms, and its tenth the same as the first of
    /// ordinalAlternateForms.
    /// </summary>
    private static readonly string[] cardinalAlternateForms = new string[]
    {
        StringTable.GetString(1247111802), StringTable.GetString(1247111798), StringTable.GetString(1247113272),
        StringTable.GetString(1247111788), StringTable.GetString(1247111775), StringTable.GetString(1247111756),
        StringTable.GetString(1247111735), StringTable.GetString(1247111713), StringTable.GetString(1247111696),
        StringTable.GetString(1247112074), StringTable.GetString(1247111677), StringTable.GetString(1247111661),
        StringTable.GetString(1247111646), StringTable.GetString(1247111630), StringTable.GetString(1247111613),
        StringTable.GetString(1247111588), StringTable.GetString(1247111572), StringTable.GetString(1247111546),
        StringTable.GetString(1247111529)
    };

    /// <summary>
    /// Writes one cardinal word, preceded by the separator only when ShouldSeparate agrees;
    /// suppressJoiner is not read here.
    /// </summary>
    protected override void AppendCardinal(StringBuilder builder, int value, int remainder, bool forceSeparator,
        bool hasHigherPart, bool suppressJoiner, bool isIndependent, List<int> groups, int groupIndex)
    {
        bool separate = ShouldSeparate(remainder, forceSeparator, hasHigherPart, isIndependent, groups, groupIndex);
        string word = GetCardinalWord(value, isIndependent, groups, groupIndex);
        NumberWordsBase.AppendWord(builder, word, true, separate ? GetSeparator() : string.Empty);
    }

    /// <summary>
    /// Same steps as AppendCardinal, but with the ordinal word and the three-argument AppendWord
    /// overload.
    /// </summary>
    protected override void AppendOrdinal(StringBuilder builder, int value, int remainder, bool forceSeparator,
        bool hasHigherPart, bool suppressJoiner, bool isIndependent, List<int> groups, int groupIndex)
    {
        bool separate = ShouldSeparate(remainder, forceSeparator, hasHigherPart, isIndependent, groups, groupIndex);
        AppendWord(builder, GetOrdinalWord(value, isIndependent, groups, groupIndex), separate);
    }

    protected override void AppendCompound(StringBuilder builder, int tens, int units, int remainder,
        bool forceSeparator, bool hasHigherPart, bool suppressJoiner, bool isIndependent, List<int> groups,
        int groupIndex)
    {
        bool separate = ShouldSeparate(remainder, forceSeparator, hasHigherPart, isIndependent, groups, groupIndex);
        // The joiner between the tens and units words is kept when forceSeparator is set or
        // suppressJoiner is not, and only in an independent number, group 0, or a group with no
        // group after it. In a later group followed by another, the two words are written
        // together.
        string joiner = (forceSeparator || !suppressJoiner) &&
                        (isIndependent || groupIndex == 0 || !NumberWordsBase.IsFollowedByGroup(groups, groupIndex))
            ? GetSeparator()
            : string.Empty;
        // Tens go through GetOrdinalWord and units through GetCardinalWord, so each picks its form
        // by the same context rule.
        string word = GetOrdinalWord(tens, isIndependent, groups, groupIndex) + joiner +
                      GetCardinalWord(units, isIndependent, groups, groupIndex);
        NumberWordsBase.AppendWord(builder, word, true, separate ? GetSeparator() : string.Empty);
    }

    /// <summary>
    /// A separator needs both a reason (a nonzero remainder or AllowsSeparator) and a context where
    /// words stay apart: an independent number, group 0, or a group for which IsFollowedByGroup is
    /// false.
    /// </summary>
    private static bool ShouldSeparate(int remainder, bool forceSeparator, bool hasHigherPart, bool isIndependent,
        List<int> groups, int groupIndex)
    {
        return (remainder != 0 || AllowsSeparator(forceSeparator, hasHigherPart, groups, groupIndex)) &&
               (isIndependent || groupIndex == 0 || !NumberWordsBase.IsFollowedByGroup(groups, groupIndex));
    }

    /// <summary>
    /// Returns GetCardinalForm(value, true) when independent or in a later group with no group
    /// after it, GetCardinalForm(value, false) in group 0, and otherwise cardinalAlternateForms,
    /// which throws for values outside 1 to 19.
    /// </summary>
    private string GetCardinalWord(int value, bool isIndependent, List<int> groups, int groupIndex)
    {
        if (isIndependent)
            return GetCardinalForm(value, true);

        if (groupIndex == 0)
            return GetCardinalForm(value, false);

        if (!NumberWordsBase.IsFollowedByGroup(groups, groupIndex))
            return GetCardinalForm(value, true);

        return cardinalAlternateForms[value - 1];
    }

    /// <summary>
    /// Mirrors GetCardinalWord with ordinal forms; the alternate table has nine entries, so its
    /// fallback path accepts only 1 to 9.
    /// </summary>
    private string GetOrdinalWord(int value, bool isIndependent, List<int> groups, int groupIndex)
    {
        if (isIndependent)
            return GetOrdinalForm(value, true);

        if (groupIndex == 0)
            return GetOrdinalForm(value, false);

        if (!NumberWordsBase.IsFollowedByGroup(groups, groupIndex))
            return GetOrdinalForm(value, true);

        return ordinalAlternateForms[value - 1];
    }

    internal override void AppendUnit(StringBuilder builder, int value, bool forceSeparator, bool useShortForm,
        bool hasHigherPart, bool suppressJoiner, bool isIndependent, List<int> groups, int groupIndex)
    {
        // For value 1 no prefix is written and the separator decision passes to the ending;
        // otherwise the prefix takes it and the ending follows without one. For example, value 5
        // writes GetGroupPrefix(5, ...) with the separator, then the ending.
        bool separate = AllowsSeparator(forceSeparator, hasHigherPart, groups, groupIndex);
        if (value != 1)
            AppendWord(builder, GetGroupPrefix(value, isIndependent, useShortForm, groups, groupIndex), separate);

        AppendWord(builder, GetGroupEnding(value, isIndependent, useShortForm, groups, groupIndex),
            value == 1 & separate);
    }

    /// <summary>
    /// True whenever forceSeparator is set or there is no higher part; only otherwise is
    /// groups[groupIndex + 1] read, so that index must then exist. In that case it is false just
    /// when the next group ends in a round ten of 20 or more: 40 or 230 give false, 115 or 41 give
    /// true.
    /// </summary>
    private static bool AllowsSeparator(bool forceSeparator, bool hasHigherPart, List<int> groups, int groupIndex)
    {
        return forceSeparator || !hasHigherPart || groups[groupIndex + 1] % 100 < 20 ||
               groups[groupIndex + 1] % 10 != 0;
    }

    private static string GetGroupEnding(int count, bool isIndependent, bool useShortForm, List<int> groups,
        int groupIndex)
    {
        // Independent numbers, group 0 with useShortForm, and a later group with nothing after it
        // share one ending set split into 1, 2, 3 or 4, and all other counts, so 7 and 0 share the
        // last branch.
        if (isIndependent || (groupIndex == 0 && useShortForm) ||
            (groupIndex != 0 && !NumberWordsBase.IsFollowedByGroup(groups, groupIndex)))
        {
            switch (count)
            {
                case 1:
                    return StringTable.GetString(1247122787);
                case 2:
                    return StringTable.GetString(1247111496);
                case 3:
                case 4:
                    return StringTable.GetString(1247119682);
                default:
                    return StringTable.GetString(1247122354);
            }
        }

        // Otherwise group 0 gets one fixed ending whatever the count, while a later group followed
        // by another uses the default-branch ending for 5 and up and a single other ending below
        // 5.
        if (groupIndex == 0)
            return StringTable.GetString(1247111481);

        if (count >= 5)
            return StringTable.GetString(1247122354);

        return StringTable.GetString(1247111477);
    }

    /// <summary>
    /// Only counts 2 and 6 have special prefixes; every other count, and 2 or 6 where no branch
    /// matches them, falls through to GetCardinalForm(count, true). useShortForm matters only in
    /// group 0, where it picks between two strings for count 2.
    /// </summary>
    private string GetGroupPrefix(int count, bool isIndependent, bool useShortForm, List<int> groups,
        int groupIndex)
    {
        if (isIndependent)
        {
            if (count == 2)
                return StringTable.GetString(1247111459);
        }
        else if (groupIndex == 0)
        {
            if (count == 2)
                return useShortForm ? StringTable.GetString(1247111459) : StringTable.GetString(1247111798);
        }
        else if (NumberWordsBase.IsFollowedByGroup(groups, groupIndex))
        {
            if (count == 2)
                return StringTable.GetString(1247111798);

            if (count == 6)
                return StringTable.GetString(1247111448);
        }
        else if (count == 2)
        {
            return StringTable.GetString(1247111459);
        }

        return GetCardinalForm(count, true);
    }

    /// <summary>
    /// After the base check passes, an independent number is always allowed; otherwise the value is
    /// allowed only when IsFollowedByGroup is false for this group.
    /// </summary>
    internal override bool IsAllowed(bool isIndependent, int value, List<int> groups, int groupIndex)
    {
        if (!base.IsAllowed(isIndependent, value, groups, groupIndex))
            return false;

        if (isIndependent)
            return true;

        return !NumberWordsBase.IsFollowedByGroup(groups, groupIndex);
    }

    protected override string GetSuffix()
    {
        return string.Empty;
    }

    internal override bool IsFractional()
    {
        return false;
    }

    internal override string GetLabel()
    {
        return StringTable.GetString(1247037702);
    }

    internal override string PluralSuffix(bool plural)
    {
        if (!plural)
            return StringTable.GetString(1247111437);

        return StringTable.GetString(1247024752);
    }

    /// <summary>
    /// Handles scales 1 to 3; any other scale throws ArgumentOutOfRangeException.
    /// </summary>
    internal override string GetQuantityWord(int scale, bool isIndependent, int count, List<int> groups)
    {
        switch (scale)
        {
            case 1:
                // groups[0] is read for a count of 1 unless the number is independent, and for
                // every dependent count, so the list must not be empty in those cases.
                if (count == 1)
                {
                    if (isIndependent || groups[0] != 0)
                        return StringTable.GetString(1247111416);

                    return StringTable.GetString(1247111405);
                }

                if (!isIndependent && groups[0] == 0)
                    return StringTable.GetString(1247111380);

                // Counts ending in 2, 3 or 4 get the first plural word unless their last two
                // digits fall in 10 to 20: 23 and 104 take it, 13 does not, and 5, 11 or 20 take
                // the last word.
                int lastDigit = count % 10;
                if (lastDigit >= 2 && lastDigit <= 4)
                {
                    int lastTwoDigits = count % 100;
                    if (lastTwoDigits < 10 || lastTwoDigits > 20)
                        return StringTable.GetString(1247111347);
                }

                return StringTable.GetString(1247111334);
            case 2:
                // Scales 2 and 3 depend only on independence, never on the count.
                if (!isIndependent)
                    return StringTable.GetString(1247111305);

                return StringTable.GetString(1247115698);
            case 3:
                if (!isIndependent)
                    return StringTable.GetString(1247111289);

                return StringTable.GetString(1247121839);
            default:
                throw new ArgumentOutOfRangeException(StringTable.GetString(1247111272));
        }
    }

    /// <summary>
    /// These getters hand the static arrays to the base class by reference, so all instances share
    /// the same tables.
    /// </summary>
    protected override string[] GetCardinalFormsTable()
    {
        return cardinalForms;
    }

    protected override string[] GetOrdinalMasculineFormsTable()
    {
        return ordinalMasculineForms;
    }

    protected override string[] GetHundredsFormsTable()
    {
        return hundredsForms;
    }

    protected override string[] GetTensFormsTable()
    {
        return tensForms;
    }

    protected override string GetDecimalMarker()
    {
        return StringTable.GetString(1247032340);
    }
}
