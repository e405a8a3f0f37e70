/*
 * Abstract base for spelling numbers as words in a particular language. Subclasses supply the word
 * tables, scale words, ordinal suffix and zero and negative words, and may override the virtual
 * separators and flags. AppendBelowHundred sends 1–19 through AppendTensWords, exact multiples of
 * ten through AppendUnitWords with the tens digit, and all other values through
 * AppendCompoundGroup. When UsesFeminineForm is true, compound order is reversed (units before
 * tens), and the literal "eins" and the hyphenation rules change.
 */
using System.Collections.Generic;
using System.Text;

internal abstract class NumberWordConverter {
    internal abstract void AppendWords(
      StringBuilder builder,
      int number,
      bool isCardinal,
      bool useHyphen,
      bool isFinal,
      bool isGroupEnd,
      bool isLastGroup,
      List<int> digits,
      int position);

    protected abstract string OrdinalSuffix();

    internal abstract bool IsFeminine();

    internal abstract string GetNegativeWord();

    internal abstract string ZeroWord(bool isCardinal);

    internal abstract string GetScaleWord(
      int group,
      bool isCardinal,
      int index,
      List<int> digits);

    protected abstract string[] GetOrdinalUnits();

    protected abstract string[] GetCardinalUnits();

    protected abstract string[] GetOrdinalTens();

    protected abstract string[] GetTensWords();

    internal virtual void AppendBelowHundred(
      StringBuilder builder,
      int number,
      int scale,
      bool isCardinal,
      bool useHyphen,
      bool isFinal,
      bool isGroupEnd,
      List<int> digits,
      int position) {
        if (number < 20) {
            // Zero and negative values add nothing here. This also keeps GetUnitWord from reaching
            // index -1.
            if (number <= 0)
                return;
            this.AppendTensWords(builder, number, scale, isCardinal, useHyphen, isFinal, isGroupEnd, digits, position);
        } else {
            // For example, 47 splits into tens = 4 and number = 7 and goes to AppendCompoundGroup,
            // while 40 goes to AppendUnitWords with 4.
            int tens = number / 10;
            number -= 10 * tens;
            if (number == 0) {
                this.AppendUnitWords(builder, tens, scale, isCardinal, useHyphen, isFinal, isGroupEnd, digits, position);
            } else {
                this.AppendCompoundGroup(builder, tens, number, scale, isCardinal, useHyphen, isFinal, isGroupEnd, digits, position);
            }
        }
    }

    protected virtual void AppendTensWords(
      StringBuilder builder,
      int number,
      int scale,
      bool isCardinal,
      bool useHyphen,
      bool isFinal,
      bool isGroupEnd,
      List<int> digits,
      int position) {
        bool flag = this.ShouldHyphenate(isCardinal, useHyphen);
        // The literal "eins" replaces the table word only when the number is 1, UsesFeminineForm
        // is true, the form is cardinal and isFinal is false. Despite its name, this method reads
        // the unit table, so that table must cover 1–19.
        string str = number != 1 || !this.UsesFeminineForm() || (!isCardinal || isFinal) ? this.GetUnitWord(number, isCardinal) : "eins";
        // A hyphen comes before the word only when ShouldHyphenate holds. Otherwise a space is
        // used, and neither is added while the builder is empty.
        AppendWithSeparator(builder, str, true, flag ? this.GetHyphen() : this.GetSpace());
    }

    protected virtual void AppendUnitWords(
      StringBuilder builder,
      int number,
      int scale,
      bool isCardinal,
      bool useHyphen,
      bool isFinal,
      bool isGroupEnd,
      List<int> digits,
      int position) {
        // The digit passed in is the tens digit, so 40 reads entry 4 - 2 = 2 of the tens table.
        this.AppendWithSpace(builder, this.GetTensWord(number, isCardinal), true);
    }

    protected virtual void AppendCompoundGroup(
      StringBuilder builder,
      int tens,
      int units,
      int scale,
      bool isCardinal,
      bool useHyphen,
      bool isFinal,
      bool isGroupEnd,
      List<int> digits,
      int position) {
        bool flag = this.ShouldHyphenate(isCardinal, useHyphen);
        // The joiner inside the compound is a hyphen for cardinals or when UsesFeminineForm is
        // true, and a space for non-feminine ordinals.
        string separator = isCardinal || this.UsesFeminineForm() ? this.GetHyphen() : this.GetSpace();
        // Default order for 47 is tens entry 2 + joiner + unit entry 6 (ordinal tables for
        // ordinals). With UsesFeminineForm, the cardinal unit word comes first, and the tens word
        // follows in cardinal or ordinal form.
        string words = !this.UsesFeminineForm() ? this.GetTensWord(tens, isCardinal) + separator + this.GetUnitWord(units, isCardinal) : this.GetUnitWord(units, true) + separator + this.GetTensWord(tens, isCardinal);
        // The separator before the whole group is GetTrailingSpace when hyphenating and GetSpace
        // otherwise, and it is skipped on an empty builder.
        AppendWithSeparator(builder, words, true, flag ? this.GetTrailingSpace() : this.GetSpace());
    }

    private bool ShouldHyphenate(bool isCardinal, bool useHyphen) {
        return useHyphen && isCardinal && !this.UsesFeminineForm();
    }

    internal virtual void AppendOrdinalSuffix(StringBuilder builder) {
        builder.Append(this.OrdinalSuffix());
    }

    internal void AppendWithSpace(StringBuilder builder, string text, bool addSeparator) {
        AppendWithSeparator(builder, text, addSeparator, this.GetSpace());
    }

    /// <summary>
    /// With an empty builder, the text is written with no separator, so the first word never has a
    /// leading space or hyphen.
    /// </summary>
    protected static void AppendWithSeparator(StringBuilder builder, string text, bool addSeparator, string separator) {
        if (addSeparator && builder.Length != 0)
            builder.Append(separator);
        builder.Append(text);
    }

    protected string GetUnitWord(int number, bool isCardinal) {
        // The unit tables start at one, and GetTensWord's tables start at twenty. Values outside
        // the table length throw IndexOutOfRangeException.
        int index = number - 1;
        return isCardinal ? this.GetCardinalUnits()[index] : this.GetOrdinalUnits()[index];
    }

    protected string GetTensWord(int number, bool isCardinal) {
        int index = number - 2;
        return isCardinal ? this.GetTensWords()[index] : this.GetOrdinalTens()[index];
    }

    internal virtual bool IsSpecialValue(int value) {
        return false;
    }

    /// <summary>
    /// With the default IsSpecialValue, this is always true. Subclasses change it by overriding
    /// either method.
    /// </summary>
    internal virtual bool NeedsSeparator(
      bool force,
      int value,
      List<int> digits,
      int position) {
        if (force)
            return true;
        return !this.IsSpecialValue(value);
    }

    protected virtual bool UsesFeminineForm() {
        return false;
    }

    protected virtual string GetSpace() {
        return " ";
    }

    protected virtual string GetHyphen() {
        return "-";
    }

    protected virtual string GetTrailingSpace() {
        return " ";
    }

    internal virtual bool IsNegativeAllowed() {
        return false;
    }

    internal virtual bool IsZeroSpoken() {
        return false;
    }

    internal virtual string GetPrefixForValue(long value, bool isCardinal) {
        return string.Empty;
    }

    internal virtual string GetSuffixForValue(long value, bool isCardinal) {
        return string.Empty;
    }

    /// <summary>
    /// This checks only the first count digits and returns true when count is 0. A count larger
    /// than the list throws ArgumentOutOfRangeException.
    /// </summary>
    protected static bool AllZeroDigits(List<int> digits, int count) {
        int index = 0;
        while (index < count) {
            if (digits[index] != 0)
                return false;
            ++index;
        }
        return true;
    }
}
