/*
 * Builds number words into a StringBuilder from word tables and grammar hooks that subclasses
 * supply. AppendNumber sends values 1 to 19 to the ones table and splits larger values into a tens
 * part and a units part. Lookups are offset so that the ones tables start at 1 and the tens tables
 * start at 2 tens. A separator is written only between words, and UsesFeminineForm and
 * UsesConjunction change the word order and the joining words that are used.
 */
using System.Collections.Generic;
using System.Text;

internal abstract class NumberWordsBase
{
    internal abstract void AppendNumber(StringBuilder builder, int number, bool plural, bool useConjunction, bool standalone, bool ordinal, bool capitalize, List<int> groups, int groupIndex);

    protected abstract string GetNumberWord();

    internal abstract bool HasSeparator();

    internal abstract string GetCurrencyWord();

    internal abstract string GetNumberWord(bool plural);

    internal abstract string GetNumberWord(int number, bool plural, int groupIndex, List<int> groups);

    protected abstract string[] OnesWords();

    protected abstract string[] OnesWordsPlural();

    protected abstract string[] TensWords();

    protected abstract string[] TensWordsPlural();

    protected NumberWordsBase()
    {
    }

    internal virtual void AppendNumber(
        StringBuilder builder,
        int number,
        int scale,
        bool plural,
        bool useConjunction,
        bool standalone,
        bool ordinal,
        List<int> groups,
        int groupIndex)
    {
        // Zero and negative values append nothing, and values from 1 to 19 come directly from the
        // ones table.
        if (number < 20)
        {
            if (number > 0)
            {
                this.AppendUnit(builder, number, scale, plural, useConjunction, standalone, ordinal, groups, groupIndex);
            }
        }
        else
        {
            // The remainder replaces number. For example, 47 gives tens 4 and units 7 and goes to
            // AppendTensUnit, while 40 leaves a remainder of 0 and goes to AppendTens.
            int tens = number / 10;
            if ((number = number - 10 * tens) == 0)
            {
                this.AppendTens(builder, tens, scale, plural, useConjunction, standalone, ordinal, groups, groupIndex);
            }
            else
            {
                this.AppendTensUnit(builder, tens, number, scale, plural, useConjunction, standalone, ordinal, groups, groupIndex);
            }
        }
    }

    protected virtual void AppendUnit(StringBuilder builder, int number, int scale, bool plural, bool useConjunction, bool standalone, bool ordinal, List<int> groups, int groupIndex)
    {
        bool prefix = this.UsesConjunction(plural, useConjunction);
        // The special table word replaces the ones word only when number is 1, the feminine form
        // is in use, plural is set and standalone is not.
        string s = ((number == 1) && this.UsesFeminineForm()) && (plural && !standalone) ? StringTable.cgza(1247118126) : this.GetOnesWord(number, plural);
        AppendWordWithSeparator(builder, s, true, prefix ? this.GetHundredWord() : this.GetSeparatorWord());
    }

    protected virtual void AppendTens(StringBuilder builder, int number, int scale, bool plural, bool useConjunction, bool standalone, bool ordinal, List<int> groups, int groupIndex)
    {
        this.AppendWord(builder, this.GetTensWord(number, plural), true);
    }

    protected virtual void AppendTensUnit(StringBuilder builder, int tens, int units, int scale, bool plural, bool useConjunction, bool standalone, bool ordinal, List<int> groups, int groupIndex)
    {
        bool prefix = this.UsesConjunction(plural, useConjunction);
        // The joining word inside the pair is GetHundredWord when plural or the feminine form
        // applies, and GetSeparatorWord otherwise.
        string separator = plural || this.UsesFeminineForm() ? this.GetHundredWord() : this.GetSeparatorWord();
        // With the feminine form, the units word, always taken from the plural table, comes before
        // the tens word. For 21 that gives units, joiner, tens instead of tens, joiner, units.
        string value = this.UsesFeminineForm() ? (this.GetOnesWord(units, true) + separator + this.GetTensWord(tens, plural)) : (this.GetTensWord(tens, plural) + separator + this.GetOnesWord(units, plural));
        AppendWordWithSeparator(builder, value, true, prefix ? this.GetOrWord() : this.GetSeparatorWord());
    }

    private bool UsesConjunction(bool plural, bool useConjunction)
    {
        // Because & binds tighter than &&, this is true only when both flags are set and the
        // feminine form is off.
        return useConjunction & plural && !this.UsesFeminineForm();
    }

    internal virtual void AppendName(StringBuilder builder)
    {
        builder.Append(this.GetNumberWord());
    }

    internal void AppendWord(StringBuilder builder, string word, bool separate)
    {
        AppendWordWithSeparator(builder, word, separate, this.GetSeparatorWord());
    }

    protected static void AppendWordWithSeparator(StringBuilder builder, string word, bool separate, string separator)
    {
        // No separator is written before the first word, so the builder never starts with one.
        if (separate && builder.Length != 0)
        {
            builder.Append(separator);
        }

        builder.Append(word);
    }

    protected string GetOnesWord(int number, bool plural)
    {
        // The ones tables start at 1, so entry 0 holds the word for 1 and an argument of 0 would
        // index -1.
        int index = number - 1;
        if (!plural)
        {
            return this.OnesWords()[index];
        }

        return this.OnesWordsPlural()[index];
    }

    protected string GetTensWord(int tens, bool plural)
    {
        // The tens tables start at 2 tens, so tens 2 maps to entry 0 and tens 9 maps to entry 7.
        int index = tens - 2;
        if (!plural)
        {
            return this.TensWords()[index];
        }

        return this.TensWordsPlural()[index];
    }

    protected virtual bool IsZeroDigit(int digit)
    {
        return false;
    }

    internal virtual bool ShouldOmit(bool force, int digit, List<int> groups, int groupIndex)
    {
        // True when force is set or the digit is not treated as zero. Because the base IsZeroDigit
        // always returns false, the base version always returns true.
        return force || !this.IsZeroDigit(digit);
    }

    protected virtual bool UsesFeminineForm()
    {
        return false;
    }

    protected virtual string GetSeparatorWord()
    {
        return StringTable.cgza(1247032340);
    }

    protected virtual string GetHundredWord()
    {
        return StringTable.cgza(1247037317);
    }

    protected virtual string GetOrWord()
    {
        // In this base class this uses the same table entry as GetSeparatorWord, so the two words
        // differ only when a subclass overrides one of them.
        return StringTable.cgza(1247032340);
    }

    /// <summary>
    /// Base defaults accept every value, report a non-fraction form and return empty whole and
    /// fraction words.
    /// </summary>
    internal virtual bool IsSupported(long value)
    {
        return true;
    }

    internal virtual bool IsFraction()
    {
        return false;
    }

    internal virtual string GetWholeWords(long value, bool plural)
    {
        return string.Empty;
    }

    internal virtual string GetFractionWords(long value, bool plural)
    {
        return string.Empty;
    }

    protected static bool AllZero(List<int> groups, int count)
    {
        // Only the first count groups are checked. A count of 0 gives true, and a count past the
        // list length throws ArgumentOutOfRangeException.
        for (int i = 0; i < count; i++)
        {
            if (groups[i] != 0)
            {
                return false;
            }
        }

        return true;
    }
}
