/// <summary>
/// Writes one field's value to a document saver after optional formatting. Evaluate reads the typed
/// value and either converts it with a number style or applies a parsed format, then changes its
/// case, and finally writes it with the markup and keep-formatting flags. The first constructor
/// supplies a format and styles; the second only marks the output as markup.
/// </summary>
internal sealed class FormattedFieldResult : FieldProcessor2 {
    private readonly ITypedValue value;
    private readonly object format;
    private readonly NumberStyleCode numberStyle;
    private readonly CaseStyle caseStyle;
    /// <summary>
    /// When true, the case change skips text inside angle-bracket tags, and the flag is also passed
    /// to the saver.
    /// </summary>
    private readonly bool isMarkup;
    private readonly bool keepFormatting;

    internal FormattedFieldResult(TypedPair pair, ITypedValue value, string format, NumberStyleCode numberStyle, CaseStyle caseStyle, bool isMarkup) : base(pair) {
        this.value = value;
        this.format = ValueFormatter.Parse(format);
        this.numberStyle = numberStyle;
        this.caseStyle = caseStyle;
        this.isMarkup = isMarkup;
    }

    internal FormattedFieldResult(TypedPair pair, ITypedValue value, bool keepFormatting) : base(pair) {
        this.value = value;
        isMarkup = true;
        this.keepFormatting = keepFormatting;
    }

    protected override ResultCode Evaluate(IDocumentSaver saver, TypedPair pair, System.Collections.IDictionary values, ProcessingContext context) {
        if (value.HasValue()) {
            saver.WriteValue(pair.GetKey(), saver.GetEmptyValue(), false, false);
            return ResultCode.Handled;
        }
        object result = value.GetValue();
        // A number style takes precedence, and the parsed format is not applied after it.
        if (numberStyle != 0) {
            result = FormatNumber(result);
        } else if (format != null) {
            result = ValueFormatter.Apply(result, format);
        }
        if (caseStyle != 0 && result != null) {
            string text = result.ToString();
            // Case is changed only when StringHelper.IsValid accepts the text.
            if (StringHelper.IsValid(text)) {
                result = isMarkup ? ApplyCase(text, caseStyle) : StringHelper.ChangeCase(text, caseStyle);
            }
        }
        saver.WriteValue(pair.GetKey(), result, isMarkup, keepFormatting);
        return ResultCode.Handled;
    }

    private string FormatNumber(object number) {
        if (numberStyle == NumberStyleCode.Words) {
            return NumberToWords2.ToWords(System.Convert.ToDouble(number), LanguageId.EnglishUS);
        }
        // Non-word styles go through Convert.ToInt32, which rounds a double to the nearest
        // integer, with halves going to the even one; for example, 2.5 gives 2.
        return NumberWriter.Format(System.Convert.ToInt32(number), numberStyle, true, LanguageId.EnglishUS);
    }

    internal static string ApplyCase(string text, CaseStyle style) {
        if (style == 0) {
            return text;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder(text.Length);
        // depth counts open '<' characters; text outside tags is cased in runs and tags are copied
        // verbatim. For example, "ab<b>cd</b>" in upper case becomes "AB<b>CD</b>".
        int depth = 0, start = 0, index;
        for (index = 0; index < text.Length; index++) {
            switch (text[index]) {
            case '<':
                if (depth == 0) {
                    string plain = text.Substring(start, index - start), changed = StringHelper.ChangeCase(plain, style);
                    builder.Append(changed);
                    // For the first-capital style, the first run that actually changes ends the
                    // work: the rest of the text, tags included, is copied unchanged.
                    if (IsFirstOnly(style) && changed != plain) {
                        builder.Append(text, index, text.Length - index);
                        return builder.ToString();
                    }
                    start = index;
                }
                depth++;
                break;
            case '>':
                // A '>' outside any tag does not end a run; it stays in the plain text.
                if (depth > 0) {
                    depth--;
                    if (depth == 0) {
                        builder.Append(text, start, index - start + 1);
                        start = index + 1;
                    }
                }
                break;
            }
        }
        string rest = text.Substring(start, text.Length - start);
        // If the text ends inside an unclosed tag, that tail is copied without a case change.
        if (depth == 0) {
            rest = StringHelper.ChangeCase(rest, style);
        }
        builder.Append(rest);
        return builder.ToString();
    }

    private static bool IsFirstOnly(CaseStyle style) {
        return style == CaseStyle.FirstCapital;
    }
}
