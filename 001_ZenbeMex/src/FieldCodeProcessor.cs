/// <summary>
/// Tracks nesting of one kind of field, picked by its name and a required property, and cleans text
/// while such a field is open. HandleFieldCode is called at each field start and end. Only the
/// outermost start reads the property's values, choosing the number it returns and the string that
/// ApplyPendingEdits later removes. The nestingLevel counter and ignoredText are shared between
/// these calls, so starts and ends must arrive paired and in document order. ApplyPendingEdits
/// returns text unchanged unless a field is open.
/// </summary>
internal sealed class FieldCodeProcessor {
    /// <summary>
    /// Text that ApplyPendingEdits strips. It is set on each outermost start, to a non-breaking
    /// space unless a later string argument picks another value, and cleared on the outermost end.
    /// </summary>
    private string ignoredText;
    /// <summary>
    /// Count of currently open matching fields: 0 when none is open, 1 for the outermost, and more
    /// for fields nested inside it.
    /// </summary>
    private int nestingLevel;

    public FieldCodeProcessor() {
    }

    /// <summary>
    /// Returns -1 when the field doesn't apply (wrong name or missing property), 0 for an end or a
    /// nested start, and otherwise the number read from the property. Trace: outer start gives
    /// level 1 and reads values; inner start gives level 2 and returns 0; inner end gives level 1;
    /// outer end finds level not above 1, so it resets.
    /// </summary>
    internal int HandleFieldCode(string fieldName, PropertyBag5 properties, bool isStart) {
        if (fieldName != StringTable2.Lookup(-2076940222)) {
            return -1;
        }
        double number;
        string text;
        int index;
        PropertyItem2 property = properties[StringTable2.Lookup(-2076258177)];
        if (property == null) {
            return -1;
        }
        // An end at level 1 or 0 resets the level to 0 and clears ignoredText, so an unpaired end
        // can't drive the counter negative.
        if (!isStart) {
            if (this.IsNested()) {
                nestingLevel--;
            } else {
                nestingLevel = 0;
                ignoredText = null;
            }
            return 0;
        }
        nestingLevel++;
        // Only the outermost field's arguments count; nested starts just raise the level.
        if (this.IsNested()) {
            return 0;
        }
        ignoredText = ZenbeMex.ControlChar.NonBreakingSpace;
        bool numberFound;
        int result = 0;
        numberFound = false;
        // Only the first value for which MathUtil.efpt returns false sets the result, and string
        // arguments are only looked at after that value has been seen.
        for (index = 0; index < property.dosx().abbg(); index++) {
            ValueKind3 value = property.dosx()[index];
            number = value.ayve();
            if (!MathUtil.efpt(number)) {
                if (!numberFound) {
                    number = System.Math.Abs(number);
                    // The absolute value is converted only when it fits in an int (at most
                    // 2147483647). Larger magnitudes give 0, so for example -5 is handled as 5 and
                    // 3e9 yields 0.
                    result = number <= 2.147483647e+09 ? MathUtil.efpq(number) : 0;
                }
                numberFound = true;
            } else if (numberFound) {
                // Non-string values after the number are skipped, and a string that matches none
                // of the table entries leaves ignoredText as it was.
                StringArgument argument = (object)value as StringArgument;
                if (argument != null) {
                    text = argument.eocf();
                    if (text == StringTable2.Lookup(-2076799406)) {
                        ignoredText = StringTable2.Lookup(-2076844885);
                    } else if (text == StringTable2.Lookup(-2076997520)) {
                        ignoredText = StringTable2.Lookup(-2076875419);
                    } else if (text == StringTable2.Lookup(-2076191373) || text == StringTable2.Lookup(-2076799450)) {
                        ignoredText = StringTable2.Lookup(-2076928784);
                    } else if (text == StringTable2.Lookup(-2077053763)) {
                        ignoredText = StringTable2.Lookup(-2076185485);
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// While a field is open, first collapses whitespace and then removes ignoredText. ignoredText
    /// is non-null at that point because the outermost start set it when the level left 0.
    /// </summary>
    internal string ApplyPendingEdits(string text) {
        if (!IsActive()) {
            return text;
        }
        text = CollapseWhitespace(text);
        text = text.Replace(ignoredText, string.Empty);
        return text;
    }

    internal bool IsActive() {
        return nestingLevel > 0;
    }

    /// <summary>
    /// Treats space, CR and LF as whitespace. A run is kept, as a single space, only when it is
    /// exactly one space, doesn't start at index 0 and is followed by a non-whitespace character.
    /// Longer runs and trailing runs are dropped. For example "a b" stays "a b", while "a  b" and
    /// "a\nb" both become "ab", and " a" becomes "a".
    /// </summary>
    private static string CollapseWhitespace(string text) {
        int whitespaceCount, index;
        char current;
        System.Text.StringBuilder builder = new System.Text.StringBuilder(text.Length);
        int whitespaceStart = 0;
        whitespaceCount = 0;
        for (index = 0; index < text.Length; index++) {
            current = text[index];
            if (current == ' ' || current == '\r' || current == '\n') {
                if (whitespaceCount == 0) {
                    whitespaceStart = index;
                }
                whitespaceCount++;
            } else {
                // Runs are written out when the next non-whitespace character arrives, which is
                // why whitespace at the end of the text is never appended.
                if (whitespaceCount == 1 && whitespaceStart > 0 && text[whitespaceStart] == ' ') {
                    builder.Append(' ');
                }
                whitespaceCount = 0;
                builder.Append(current);
            }
        }
        return builder.ToString();
    }

    /// <summary>
    /// True only for a field opened inside another matching field (level 2 or more).
    /// </summary>
    private bool IsNested() {
        return nestingLevel > 1;
    }
}
