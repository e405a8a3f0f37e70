/*
 * Supplies the word tables and fixed words that NumberWordFormatter uses to spell numbers in one
 * language. It has two 19-entry unit tables, two 8-entry tens tables and three group words, all
 * filled from StringTable2 when the type first loads. Most overrides return a constant or a table.
 * AppendNumber and FormatGroup pick words by index, so they rely on their callers passing values
 * inside the table ranges.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>Spells numbers as words for one language.</summary>
internal sealed class ListNumberFormatter2 : NumberWordFormatter
{
    public ListNumberFormatter2()
    {
    }

    /// <summary>
    /// Indexed by value - 1 in AppendNumber, so it covers the values 1 to 19.
    /// </summary>
    private static readonly string[] alternateUnitWords = new string[19]
    {
StringTable2.Lookup(-2076924654), StringTable2.Lookup(-2076924664), StringTable2.Lookup(-2076924667), StringTable2.Lookup(-2076922963), StringTable2.Lookup(-2076924622), StringTable2.Lookup(-2076924625), StringTable2.Lookup(-2076924581), StringTable2.Lookup(-2076922887), StringTable2.Lookup(-2076924586), StringTable2.Lookup(-2076924605), StringTable2.Lookup(-2076923361), StringTable2.Lookup(-2076924552), StringTable2.Lookup(-2076924556), StringTable2.Lookup(-2076924571), StringTable2.Lookup(-2076924522), StringTable2.Lookup(-2076924537),
        StringTable2.Lookup(-2076924496), StringTable2.Lookup(-2076924511), StringTable2.Lookup(-2076924462)
    };

    private static readonly string[] alternateTensWords = new string[8]
    {
StringTable2.Lookup(-2076924477), StringTable2.Lookup(-2076924419), StringTable2.Lookup(-2076924433), StringTable2.Lookup(-2076924903), StringTable2.Lookup(-2076924917), StringTable2.Lookup(-2076924923), StringTable2.Lookup(-2076924873), StringTable2.Lookup(-2076924895)
    };

    private static readonly string[] unitWords = new string[19]
    {
StringTable2.Lookup(-2076924845), StringTable2.Lookup(-2076924849), StringTable2.Lookup(-2076924806), StringTable2.Lookup(-2076924811), StringTable2.Lookup(-2076924832), StringTable2.Lookup(-2076924781), StringTable2.Lookup(-2076924787), StringTable2.Lookup(-2076924738), StringTable2.Lookup(-2076924758), StringTable2.Lookup(-2076924763), StringTable2.Lookup(-2076924720), StringTable2.Lookup(-2076924724), StringTable2.Lookup(-2076924674), StringTable2.Lookup(-2076924691), StringTable2.Lookup(-2076924132), StringTable2.Lookup(-2076924157),
        StringTable2.Lookup(-2076924110), StringTable2.Lookup(-2076924127), StringTable2.Lookup(-2076924080)
    };

    private static readonly string[] tensWords = new string[8]
    {
StringTable2.Lookup(-2076924089), StringTable2.Lookup(-2076924042), StringTable2.Lookup(-2076924059), StringTable2.Lookup(-2076924012), StringTable2.Lookup(-2076923973), StringTable2.Lookup(-2076923990), StringTable2.Lookup(-2076923943), StringTable2.Lookup(-2076923960)
    };

    /// <summary>
    /// Indexed by groupIndex - 1 in FormatGroup, so only group indexes 1 to 3 are valid.
    /// </summary>
    private static readonly string[] groupWords = new string[3]
    {
StringTable2.Lookup(-2076923905), StringTable2.Lookup(-2076922121), StringTable2.Lookup(-2076923927)
    };

    /// <summary>
    /// Value must be 1 to 19, because it indexes alternateUnitWords at value - 1. A value of 1
    /// omits the unit word unless forceUnit is set. A fixed word follows, and then the conjunction
    /// word unless noSuffix or noTrailing is set. For example, value 3 with both flags false
    /// appends three words: alternateUnitWords[2], the fixed word and the conjunction.
    /// </summary>
    internal override void AppendNumber(StringBuilder builder, int value, bool noSuffix, bool noTrailing, bool forceUnit, bool isFirst, bool isLast, List<int> groups, int groupIndex)
    {
        if (1 != value || forceUnit)
        {
            this.AppendWord(builder, alternateUnitWords[value - 1], false);
        }

        this.AppendWord(builder, StringTable2.Lookup(-2076924390), false);
        if (!(noSuffix || noTrailing))
        {
            // Uses the same table entry that GetConjunction returns.
            this.AppendWord(builder, StringTable2.Lookup(-2076922848), false);
        }
    }

    /// <summary>
    /// Returns true for every value, whatever the argument.
    /// </summary>
    protected override bool IsSpecialCase(int value)
    {
        return true;
    }

    protected override string GetConjunction()
    {
        return StringTable2.Lookup(-2076922848);
    }

    internal override bool HasSpecialForm()
    {
        return true;
    }

    internal override string GetNegativeWord()
    {
        return StringTable2.Lookup(-2076924396);
    }

    internal override string GetSignWord(bool positive)
    {
        if (!positive)
        {
            return StringTable2.Lookup(-2076924414);
        }

        return StringTable2.Lookup(-2076897377);
    }

    internal override bool HasFeminineForm()
    {
        return true;
    }

    protected override bool UsesSpaceSeparator()
    {
        return true;
    }

    /// <summary>
    /// This and GetFinalSeparator return empty strings, while UsesSpaceSeparator reports true.
    /// </summary>
    protected override string GetSeparator()
    {
        return string.Empty;
    }

    protected override string GetFinalSeparator()
    {
        return string.Empty;
    }

    /// <summary>
    /// Returns the same table entry as GetNegativeWord.
    /// </summary>
    protected override string GetHyphen()
    {
        return StringTable2.Lookup(-2076924396);
    }

    /// <summary>
    /// Only groupIndex selects the word. isPlural, count and groups do not change the result, so
    /// for example groupIndex 2 returns groupWords[1].
    /// </summary>
    internal override string FormatGroup(int groupIndex, bool isPlural, int count, List<int> groups)
    {
        return groupWords[groupIndex - 1];
    }

    protected override string[] GetUnitWords()
    {
        return unitWords;
    }

    protected override string[] GetAlternateUnitWords()
    {
        return alternateUnitWords;
    }

    protected override string[] GetTensWords()
    {
        return tensWords;
    }

    protected override string[] GetAlternateTensWords()
    {
        return alternateTensWords;
    }
}
