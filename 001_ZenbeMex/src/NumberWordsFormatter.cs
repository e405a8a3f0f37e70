/*
 * Supplies the word tables and overrides that NumberWordsBase uses to spell numbers, building
 * values below one hundred from twenties. One overload writes a value below 100 from a
 * nineteen-entry ones table and a four-entry twenties table. The other writes from a nine-entry
 * table indexed by the value minus one, and scale words come from a three-entry table. Only the
 * plural ones list is available; the other three word lists throw InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal sealed class NumberWordsFormatter : NumberWordsBase
{
    public NumberWordsFormatter()
    {
    }

    /// <summary>
    /// Nineteen entries, matching the values below 20 that AppendNumber writes as a single word.
    /// </summary>
    private static readonly string[] sOnesPlural = new string[]
    {
        StringTable.Get(1247125077), StringTable.Get(1247125059), StringTable.Get(1247125050),
        StringTable.Get(1247125047), StringTable.Get(1247125037), StringTable.Get(1247125018),
        StringTable.Get(1247125008), StringTable.Get(1247125004), StringTable.Get(1247124991),
        StringTable.Get(1247124975), StringTable.Get(1247124955), StringTable.Get(1247124949),
        StringTable.Get(1247124928), StringTable.Get(1247124914), StringTable.Get(1247124908),
        StringTable.Get(1247124893), StringTable.Get(1247124879), StringTable.Get(1247124863),
        StringTable.Get(1247124846)
    };

    /// <summary>
    /// Four entries, indexed by the number of twenties minus one, so AppendNumber covers values up
    /// to 99.
    /// </summary>
    private static readonly string[] sTwenties = new string[]
    {
        StringTable.Get(1247124830), StringTable.Get(1247124810), StringTable.Get(1247124795),
        StringTable.Get(1247124779)
    };

    private static readonly string[] sHundreds = new string[]
    {
        StringTable.Get(1247124772), StringTable.Get(1247124753), StringTable.Get(1247124738),
        StringTable.Get(1247124722), StringTable.Get(1247124707), StringTable.Get(1247124700),
        StringTable.Get(1247124686), StringTable.Get(1247124670), StringTable.Get(1247124653)
    };

    private static readonly string[] sScales = new string[]
    {
        StringTable.Get(1247124625), StringTable.Get(1247124622), StringTable.Get(1247124601)
    };

    internal override void AppendNumber(StringBuilder builder, int value, int hundreds, bool isFinal, bool needsSpace,
        bool isOrdinal, bool isFeminine, List<int> groups, int groupIndex)
    {
        // Zero writes nothing, which leaves the group silent.
        if (value == 0)
        {
            return;
        }

        // A non-final value of 1, with no hundreds and a single group, writes one fixed word
        // alone, with no connector after it.
        if (!isFinal && value == 1 && hundreds == 0 && groups.Count == 1)
        {
            AppendWord(builder, StringTable.Get(1247124596), false);
            return;
        }

        // With two groups, a second group equal to 1 at index 1 writes nothing.
        if (groups.Count == 2 && groups[1] == 1 && groupIndex == 1)
        {
            return;
        }

        // Earlier output exists when there are hundreds or any group; the word is then joined with
        // the GetOrWord separator.
        bool hasPrevious = hundreds > 0 || groups.Count > 0;
        if (value < 20)
        {
            AppendWordWithSeparator(builder, GetOnesWord(value, true), hasPrevious, GetOrWord());
        }
        else
        {
            // Counting goes by twenties.
            int twenties = value / 20;
            // For example, 67 gives 3 twenties with 7 left: sTwenties[2] is written, then the ones
            // word for 7 joined by GetHundredWord. 40 gives sTwenties[1] with no remainder.
            value -= 20 * twenties;
            AppendWordWithSeparator(builder, sTwenties[twenties - 1], hasPrevious, GetOrWord());
            if (value != 0)
            {
                AppendWordWithSeparator(builder, GetOnesWord(value, true), true, GetHundredWord());
            }
        }

        // Non-final groups end with the same word that GetNumberWord returns.
        if (!isFinal)
        {
            AppendWord(builder, StringTable.Get(1247124580), false);
        }
    }

    internal override void AppendNumber(StringBuilder builder, int value, bool isFinal, bool isLast, bool needsSpace,
        bool isOrdinal, bool isFeminine, List<int> groups, int groupIndex)
    {
        // value must be 1 to 9 to index the nine entries; the connector word follows unless this
        // is the final or last part.
        AppendWord(builder, sHundreds[value - 1], needsSpace);
        if (!isFinal && !isLast)
        {
            AppendWord(builder, StringTable.Get(1247124580), false);
        }
    }

    internal override string GetNumberWord(int scale, bool isPlural, int value, List<int> groups)
    {
        // scale must be 1 to 3; the plural flag, value and groups do not change the word.
        return sScales[scale - 1];
    }

    internal override string GetNumberWord(bool isPlural)
    {
        if (!isPlural)
        {
            return StringTable.Get(1247124567);
        }
        return StringTable.Get(1247024752);
    }

    protected override string GetNumberWord()
    {
        return StringTable.Get(1247124580);
    }

    protected override string GetHundredWord()
    {
        return StringTable.Get(1247124547);
    }

    protected override string GetOrWord()
    {
        return StringTable.Get(1247124537);
    }

    protected override string GetSeparatorWord()
    {
        return StringTable.Get(1247032340);
    }

    internal override bool HasSeparator()
    {
        return true;
    }

    internal override bool IsSupported(long value)
    {
        // Every value except exactly 1000 is accepted.
        return !(value == 1000L);
    }

    internal override bool ShouldOmit(bool isFinal, int value, List<int> groups, int groupIndex)
    {
        // Returns true whatever the arguments are.
        return true;
    }

    protected override string[] OnesWordsPlural()
    {
        return sOnesPlural;
    }

    protected override string[] OnesWords()
    {
        throw new InvalidOperationException();
    }

    protected override string[] TensWords()
    {
        throw new InvalidOperationException();
    }

    protected override string[] TensWordsPlural()
    {
        throw new InvalidOperationException();
    }

    internal override string GetCurrencyWord()
    {
        return StringTable.Get(1247124533);
    }
}
