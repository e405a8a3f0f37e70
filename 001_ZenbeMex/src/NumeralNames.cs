/*
 * Supplies the word tables and separators that the NumberWordFormatter base uses to spell out
 * numbers, by overriding its accessors. AppendNumber handles a hundreds digit: it picks from one
 * of two nine-entry tables depending on firstForm and uses a separate word for a lone 1.
 * FormatGroup maps a group index to one of three group words. The tables are filled from
 * StringTable2 once, when the type initializes, while the separators and sign words are looked up
 * on each call.
 */
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;

internal sealed class NumeralNames : NumberWordFormatter
{
    public NumeralNames()
    {
    }

    /// <summary>
    /// This table has nineteen entries and is returned by GetAlternateUnitWords. How they are
    /// indexed is decided by the caller.
    /// </summary>
    private static readonly string[] alternateUnitWords = new string[] {StringTable2.Lookup(-2076947486), StringTable2.Lookup(-2076947943), StringTable2.Lookup(-2076947946), StringTable2.Lookup(-2076947965), StringTable2.Lookup(-2076947906), StringTable2.Lookup(-2076918150), StringTable2.Lookup(-2076918153), StringTable2.Lookup(-2076947926), StringTable2.Lookup(-2076918119), StringTable2.Lookup(-2076947929), StringTable2.Lookup(-2076918058), StringTable2.Lookup(-2076947875), StringTable2.Lookup(-2076947894), StringTable2.Lookup(-2076918038), StringTable2.Lookup(-2076918044), StringTable2.Lookup(-2076947898), StringTable2.Lookup(-2076947850), StringTable2.Lookup(-2076947866), StringTable2.Lookup(-2076947824)};

    /// <summary>
    /// This table is the same length as the alternate unit table, so either can serve the same
    /// indexes.
    /// </summary>
    private static readonly string[] unitWords = new string[] {StringTable2.Lookup(-2076947839), StringTable2.Lookup(-2076947790), StringTable2.Lookup(-2076947796), StringTable2.Lookup(-2076944337), StringTable2.Lookup(-2076944294), StringTable2.Lookup(-2076947747), StringTable2.Lookup(-2076947767), StringTable2.Lookup(-2076947772), StringTable2.Lookup(-2076944274), StringTable2.Lookup(-2076947721), StringTable2.Lookup(-2076947742), StringTable2.Lookup(-2076947180), StringTable2.Lookup(-2076947137), StringTable2.Lookup(-2076947167), StringTable2.Lookup(-2076947115), StringTable2.Lookup(-2076947079), StringTable2.Lookup(-2076947090), StringTable2.Lookup(-2076947054), StringTable2.Lookup(-2076947066)};

    /// <summary>
    /// The alternate and regular tens tables each hold eight entries.
    /// </summary>
    private static readonly string[] alternateTensWords = new string[] {StringTable2.Lookup(-2076947020), StringTable2.Lookup(-2076947040), StringTable2.Lookup(-2076946989), StringTable2.Lookup(-2076946996), StringTable2.Lookup(-2076946948), StringTable2.Lookup(-2076946963), StringTable2.Lookup(-2076947425), StringTable2.Lookup(-2076947447)};

    private static readonly string[] tensWords = new string[] {StringTable2.Lookup(-2076947397), StringTable2.Lookup(-2076947404), StringTable2.Lookup(-2076947420), StringTable2.Lookup(-2076947383), StringTable2.Lookup(-2076947331), StringTable2.Lookup(-2076947348), StringTable2.Lookup(-2076947311), StringTable2.Lookup(-2076947328)};

    /// <summary>
    /// Both hundreds tables are indexed by digit - 1, so digit must be 1 through 9. hundredWords is
    /// used when firstForm is set and plainHundredWords otherwise.
    /// </summary>
    private static readonly string[] hundredWords = new string[] {StringTable2.Lookup(-2076944229), StringTable2.Lookup(-2076947273), StringTable2.Lookup(-2076947296), StringTable2.Lookup(-2076947248), StringTable2.Lookup(-2076947259), StringTable2.Lookup(-2076947212), StringTable2.Lookup(-2076946661), StringTable2.Lookup(-2076946678), StringTable2.Lookup(-2076946631)};

    private static readonly string[] plainHundredWords = new string[] {StringTable2.Lookup(-2076946648), StringTable2.Lookup(-2076946600), StringTable2.Lookup(-2076946610), StringTable2.Lookup(-2076946573), StringTable2.Lookup(-2076946587), StringTable2.Lookup(-2076946551), StringTable2.Lookup(-2076946499), StringTable2.Lookup(-2076946528), StringTable2.Lookup(-2076946476)};

    /// <summary>
    /// These three words are indexed by groupIndex - 1 in FormatGroup.
    /// </summary>
    private static readonly string[] groupWords = new string[] {StringTable2.Lookup(-2076921726), StringTable2.Lookup(-2076946439), StringTable2.Lookup(-2076946444)};

    internal override void AppendNumber(System.Text.StringBuilder builder, int digit, bool firstForm, bool hasPrefix, bool option3, bool option4, bool option5, System.Collections.Generic.List<int> groups, int position)
    {
        // A digit of 1 with no prefix, in first form, gets its own word instead of
        // hundredWords[0]. The & binds before &&, which gives the same result as three && tests.
        if (digit == 1 && !hasPrefix & firstForm)
        {
            this.AppendWord(builder, StringTable2.Lookup(-2076946457), true);
            return;
        }
        string word = hundredWords[digit - 1];
        // firstForm is also passed to AppendWord, so it controls both which table is used and how
        // the word is appended.
        this.AppendWord(builder, firstForm ? word : plainHundredWords[digit - 1], firstForm);
    }

    [SpecialName]
    protected override string GetConjunction()
    {
        return StringTable2.Lookup(-2076946915);
    }

    [SpecialName]
    protected override string GetHyphen()
    {
        return StringTable2.Lookup(-2076946935);
    }

    /// <summary>
    /// Returns the same lookup as GetHyphen, so both separators produce the same text.
    /// </summary>
    [SpecialName]
    protected override string GetFinalSeparator()
    {
        return StringTable2.Lookup(-2076946935);
    }

    [SpecialName]
    internal override bool HasSpecialForm()
    {
        return false;
    }

    [SpecialName]
    internal override string GetNegativeWord()
    {
        // Looked up on each call rather than cached.
        return StringTable2.Lookup(-2076887098);
    }

    /// <summary>
    /// positive is ignored, so both signs get the same word.
    /// </summary>
    internal override string GetSignWord(bool positive)
    {
        return StringTable2.Lookup(-2076887555);
    }

    [SpecialName]
    protected override string[] GetAlternateUnitWords()
    {
        return alternateUnitWords;
    }

    [SpecialName]
    protected override string[] GetAlternateTensWords()
    {
        return alternateTensWords;
    }

    /// <summary>
    /// Only groupIndex matters here, and it must be 1 to 3. flag, value and groups do not change
    /// the result.
    /// </summary>
    internal override string FormatGroup(int groupIndex, bool flag, int value, System.Collections.Generic.List<int> groups)
    {
        return groupWords[groupIndex - 1];
    }

    [SpecialName]
    protected override string[] GetUnitWords()
    {
        return unitWords;
    }

    [SpecialName]
    protected override string[] GetTensWords()
    {
        return tensWords;
    }
}
