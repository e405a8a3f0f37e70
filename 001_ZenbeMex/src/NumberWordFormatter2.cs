/*
 * Number-to-words formatter that supplies word tables and per-case hooks to NumberWordFormatter,
 * which drives the conversion. Every word comes from StringTable2: 19 unit words and 19 alternate
 * unit words, 8 tens words and 8 alternate ones, and 3 group words. The overrides mostly pick a
 * word with GetUnitWord or GetTensWord and append it. Scale, the option flags and the group list
 * play no part, except where noted below.
 */
using System.Text;
using System.Collections.Generic;

internal sealed class NumberWordFormatter2 : NumberWordFormatter
{
    private static readonly string[] sAlternateUnitWords = {StringTable2.Lookup(-2076887574), StringTable2.Lookup(-2076887584), StringTable2.Lookup(-2076888034), StringTable2.Lookup(-2076888054), StringTable2.Lookup(-2076888057), StringTable2.Lookup(-2076888004), StringTable2.Lookup(-2076888022), StringTable2.Lookup(-2076888026), StringTable2.Lookup(-2076887982), StringTable2.Lookup(-2076922810), StringTable2.Lookup(-2076922756), StringTable2.Lookup(-2076922769), StringTable2.Lookup(-2076922726), StringTable2.Lookup(-2076922741), StringTable2.Lookup(-2076922748), StringTable2.Lookup(-2076922698), StringTable2.Lookup(-2076922720), StringTable2.Lookup(-2076922672), StringTable2.Lookup(-2076922687)};
    private static readonly string[] sUnitWords = {StringTable2.Lookup(-2076922638), StringTable2.Lookup(-2076922642), StringTable2.Lookup(-2076922087), StringTable2.Lookup(-2076922091), StringTable2.Lookup(-2076922112), StringTable2.Lookup(-2076922052), StringTable2.Lookup(-2076922072), StringTable2.Lookup(-2076922022), StringTable2.Lookup(-2076922027), StringTable2.Lookup(-2076922047), StringTable2.Lookup(-2076921987), StringTable2.Lookup(-2076922002), StringTable2.Lookup(-2076921960), StringTable2.Lookup(-2076921969), StringTable2.Lookup(-2076921922), StringTable2.Lookup(-2076921938), StringTable2.Lookup(-2076921890), StringTable2.Lookup(-2076921908), StringTable2.Lookup(-2076921869)};
    private static readonly string[] sAlternateTensWords = {StringTable2.Lookup(-2076921886), StringTable2.Lookup(-2076922339), StringTable2.Lookup(-2076922360), StringTable2.Lookup(-2076922364), StringTable2.Lookup(-2076922320), StringTable2.Lookup(-2076922324), StringTable2.Lookup(-2076922274), StringTable2.Lookup(-2076922295)};
    private static readonly string[] sTensWords = {StringTable2.Lookup(-2076922300), StringTable2.Lookup(-2076922252), StringTable2.Lookup(-2076922268), StringTable2.Lookup(-2076922219), StringTable2.Lookup(-2076922234), StringTable2.Lookup(-2076922185), StringTable2.Lookup(-2076922202), StringTable2.Lookup(-2076922154)};
    private static readonly string[] sGroupWords = {StringTable2.Lookup(-2076922170), StringTable2.Lookup(-2076922121), StringTable2.Lookup(-2076922143)};

    public NumberWordFormatter2()
    {
    }

    protected override void AppendSmallNumber(StringBuilder builder, int number, int scale, bool alternate, bool option1, bool option2, bool option3, List<int> groups, int count)
    {
        // The unit word follows the alternate flag directly, with no separator choice, unlike
        // AppendCompound.
        AppendWord(builder, GetUnitWord(number, alternate), true);
    }

    protected override void AppendTensWord(StringBuilder builder, int number, int scale, bool alternate, bool option1, bool option2, bool option3, List<int> groups, int count)
    {
        AppendWord(builder, GetTensWord(number, alternate), true);
    }

    protected override void AppendCompound(StringBuilder builder, int tens, int units, int scale, bool alternate, bool option1, bool option2, bool option3, List<int> groups, int count)
    {
        bool useFinalSeparator = option1 && alternate;
        // The tens part always takes the alternate form while the unit word follows alternate,
        // joined by GetHyphen; the final separator is used only when option1 and alternate are
        // both true, e.g. option1 true with alternate false gives GetSeparator().
        NumberWordFormatter.AppendWordWithSeparator(builder, GetTensWord(tens, true) + GetHyphen() + GetUnitWord(units, alternate), true, useFinalSeparator ? GetFinalSeparator() : GetSeparator());
    }

    internal override void AppendNumber(StringBuilder builder, int number, bool option1, bool option2, bool option3, bool option4, bool option5, List<int> groups, int count)
    {
        // Always the alternate unit word, then a suffix; the second suffix is chosen when option1
        // or option2 is set, so options 3 to 5 do not affect the output.
        bool useSecondSuffix = option1 || option2;
        AppendWord(builder, GetUnitWord(number, true), true);
        AppendWord(builder, GetSuffix(useSecondSuffix), true);
    }

    internal override string GetNegativeWord()
    {
        return StringTable2.Lookup(-2076925677);
    }

    internal override string GetSignWord(bool negative)
    {
        // Same word whatever negative says.
        return StringTable2.Lookup(-2076887555);
    }

    protected override string GetConjunction()
    {
        return StringTable2.Lookup(-2076873777);
    }

    internal override bool HasSpecialForm()
    {
        return true;
    }

    /// <summary>
    /// The arrays are shared statics returned directly, so a caller writing into one changes the
    /// words for every instance.
    /// </summary>
    protected override string[] GetAlternateUnitWords()
    {
        return sAlternateUnitWords;
    }

    protected override string[] GetAlternateTensWords()
    {
        return sAlternateTensWords;
    }

    internal override string FormatGroup(int index, bool alternate, int scale, List<int> groups)
    {
        // Group indexes are 1-based: index 1 gives the first group word and 3 the last; 0 or
        // anything above 3 falls outside the three-entry array and throws
        // IndexOutOfRangeException.
        return sGroupWords[index - 1];
    }

    protected override string[] GetUnitWords()
    {
        return sUnitWords;
    }

    protected override string[] GetTensWords()
    {
        return sTensWords;
    }

    private static string GetSuffix(bool useSecond)
    {
        if (!useSecond)
            return StringTable2.Lookup(-2076925687);
        return StringTable2.Lookup(-2076925639);
    }
}
