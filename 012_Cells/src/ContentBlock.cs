/// <summary>
/// Holds one number-format record read from a tagged binary stream and turns it into a format-code
/// string in formatText. Deserialize fills the fields until it reads field number 0, then calls
/// ResolvePattern. ResolvePattern uses the custom pattern if present, or builds text from the
/// numeric settings through BuildNumberPattern, BuildFractionPattern or ConvertQuotedPattern,
/// depending on formatType. BuildConditionalSections is a separate step that rewrites formatText by
/// putting the condition items' sections ahead of this block's own text.
/// </summary>
internal sealed class ContentBlock
{
    /// <summary>
    /// Selects the builder in ResolvePattern: 256 to 259 go to BuildNumberPattern, 262 to
    /// BuildFractionPattern, and 261 and 272 to quoted-pattern conversion.
    /// </summary>
    internal int formatType;

    /// <summary>
    /// Values above 30, including the constructor default 253, make BuildNumberPattern emit 17
    /// optional '#' decimals instead of fixed zeros.
    /// </summary>
    private int decimalDigits;

    private string currencyCode;

    /// <summary>
    /// Values 1, 2 and 3 make BuildNumberPattern add a second section built from the positive text;
    /// other values add none.
    /// </summary>
    private int negativeStyle;

    private bool useThousandsSeparator;

    private bool isAccounting;

    internal uint flagBits;

    /// <summary>
    /// A negative value asks for that many '?' placeholders in the denominator, zero for one
    /// placeholder, and a positive value for the literal denominator.
    /// </summary>
    private int fractionDenominator;

    private string dateTimePattern;

    internal uint extraValue1;

    internal uint extraValue2;

    /// <summary>
    /// When non-empty, overrides every pattern chosen by formatType.
    /// </summary>
    private string customPattern;

    internal bool extendedFlag;

    internal ChunkItem chunkItem;

    /// <summary>
    /// Last LabelWriter parsed from field 42.
    /// </summary>
    internal LabelWriter subFormat;

    [TrackedAttribute]
    private Session session;

    /// <summary>
    /// Number of '0' placeholders before the decimal point; the constructor starts it at 1.
    /// </summary>
    private int integerDigits;

    [TrackedAttribute]
    internal System.Collections.Generic.List<ContentItem2> conditions;

    /// <summary>
    /// ResolvePattern first copies customPattern into this field, so types that build nothing leave
    /// it null or empty.
    /// </summary>
    internal string formatText;

    internal ContentBlock(Session session)
    {
        this.session = session;
        this.decimalDigits = 253;
        this.integerDigits = 1;
        this.formatType = 270;
    }

    /// <summary>
    /// Rewrites formatText as ';'-separated sections, one per condition item, each prefixed with a
    /// bracketed comparison when the item's limit (Opacity, or Spacing when Opacity is 0) is
    /// nonzero. If any prefix was written, the previous formatText is appended as the last section.
    /// One item with Sequence 3, Opacity 0, Spacing 100 and avik.formatText "0.0", with own text
    /// "#", gives "[&gt;", the text of 100, then "]0.0;#".
    /// </summary>
    internal void BuildConditionalSections()
    {
        if (this.conditions == null || this.conditions.Count == 0)
        {
            return;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        bool hasCondition = false;
        for (int i = 0; i < this.conditions.Count; i++)
        {
            ContentItem2 item = this.conditions[i];
            double limit = (item.Opacity == 0.0) ? item.Spacing : item.Opacity;
            if (limit != 0.0)
            {
                hasCondition = true;
                stringBuilder.Append('[');
                // Sequences 0, 1 and 3 map to '=', '<' and '>'; 2 and 4 use pooled operator text;
                // any other value writes no operator.
                switch (item.Sequence)
                {
                    case 0:
                        stringBuilder.Append('=');
                        break;
                    case 1:
                        stringBuilder.Append('<');
                        break;
                    case 3:
                        stringBuilder.Append('>');
                        break;
                    case 2:
                        stringBuilder.Append(StringPool.Lookup(-187797897));
                        break;
                    case 4:
                        stringBuilder.Append(StringPool.Lookup(-187797890));
                        break;
                }
                stringBuilder.Append(StringConverter.DoubleToInvariantText(limit));
                stringBuilder.Append(']');
            }
            // The fifth item (index 4) ends the loop after its bracket but before its text, and
            // clears hasCondition so the own formatText is not appended.
            if (i == 4)
            {
                hasCondition = false;
                break;
            }
            stringBuilder.Append(item.avik.formatText);
            // No separator after the last item; the ';' before the own section is added below only
            // when hasCondition is set.
            if (i == this.conditions.Count - 1)
            {
                break;
            }
            stringBuilder.Append(';');
        }
        if (hasCondition)
        {
            stringBuilder.Append(';');
            stringBuilder.Append(this.formatText);
        }
        this.formatText = stringBuilder.ToString();
    }

    /// <summary>
    /// Assembles a number pattern: an optional grouping prefix, integer placeholders, decimals, an
    /// exponent, a percent sign, then currency and negative sections. For example, formatType 258,
    /// integerDigits 1 and decimalDigits 2, with no grouping, accounting, currency or negative
    /// style, gives 0.00%.
    /// </summary>
    private void BuildNumberPattern()
    {
        // With no grouping, accounting or negative style and more than 30 decimals, only types 257
        // to 259 go on; any other type returns with formatText as ResolvePattern left it.
        if (this.decimalDigits > 30 && this.negativeStyle == 0 && !this.useThousandsSeparator && !this.isAccounting)
        {
            if (this.formatType == 259)
            {
                this.formatText = StringPool.Lookup(-187944730);
            }
            else if (this.formatType != 257 && this.formatType != 258 && this.formatType != 259)
            {
                return;
            }
        }
        int exponentDigits = -1;
        if (this.formatType == 259)
        {
            exponentDigits = 1;
        }
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
        // Pads after the grouping prefix with '#' so there are at least three integer positions;
        // one integer digit adds ##.
        if (this.useThousandsSeparator)
        {
            stringBuilder.Append(StringPool.Lookup(-187825403));
            if (this.integerDigits < 3)
            {
                for (int i = 0; i < 3 - this.integerDigits; i++)
                {
                    stringBuilder.Append('#');
                }
            }
        }
        if (this.integerDigits == 0)
        {
            if (!this.useThousandsSeparator)
            {
                stringBuilder.Append('#');
            }
        }
        else
        {
            for (int j = 0; j < this.integerDigits; j++)
            {
                stringBuilder.Append('0');
            }
            // Type 256 with the default 253 decimals stops at the integer part.
            if (this.formatType == 256 && this.decimalDigits == 253)
            {
                this.formatText = stringBuilder.ToString();
                return;
            }
        }
        if (this.decimalDigits != 0)
        {
            if (!this.useThousandsSeparator && this.integerDigits == -1)
            {
                stringBuilder.Append('0');
            }
            stringBuilder.Append('.');
            // More than 30 decimals gives 17 optional digits; otherwise zeros are written, capped
            // at 15, and a negative count leaves only the point.
            if (this.decimalDigits > 30)
            {
                for (int k = 0; k < 17; k++)
                {
                    stringBuilder.Append('#');
                }
            }
            else
            {
                for (int l = 0; l < this.decimalDigits && l < 15; l++)
                {
                    stringBuilder.Append('0');
                }
            }
        }
        if (exponentDigits != -1)
        {
            stringBuilder.Append(StringPool.Lookup(-187825583));
            for (int m = 0; m < exponentDigits; m++)
            {
                stringBuilder.Append('0');
            }
        }
        if (this.formatType == 258)
        {
            stringBuilder.Append('%');
        }
        // text is the pattern before any currency, reused inside the accounting negative section.
        string text = stringBuilder.ToString();
        if (this.isAccounting)
        {
            string code = FormatHelper.ResolveCodeName(this.currencyCode);
            // Accounting puts the currency text in front of both sections and wraps the negative
            // one in parentheses: currency+positive;currency(positive).
            string text2 = string.IsNullOrEmpty(code) ? StringPool.Lookup(-187944763) : (code + StringPool.Lookup(-187771304));
            stringBuilder.Insert(0, text2);
            stringBuilder.Append(';');
            stringBuilder.Append(text2);
            stringBuilder.Append('(');
            stringBuilder.Append(text);
            stringBuilder.Append(')');
        }
        else
        {
            string text3 = null;
            // An explicit currency code wins; type 257 without one uses a pooled default.
            if (!string.IsNullOrEmpty(this.currencyCode))
            {
                text3 = FormatHelper.ResolveCodeName(this.currencyCode);
            }
            else if (this.formatType == 257)
            {
                text3 = StringPool.Lookup(-187745926);
            }
            if (!string.IsNullOrEmpty(text3))
            {
                stringBuilder.Insert(0, text3);
            }
            // Captured again after the currency insert so the negative section repeats it.
            text = stringBuilder.ToString();
            // Styles 1 to 3 append pooled lead-in text and the positive text, and styles 2 and 3
            // close with ')'; other values leave a single section.
            switch (this.negativeStyle)
            {
                case 1:
                    stringBuilder.Append(StringPool.Lookup(-187770959));
                    stringBuilder.Append(text);
                    break;
                case 2:
                    stringBuilder.Append(StringPool.Lookup(-187944753));
                    stringBuilder.Append(text);
                    stringBuilder.Append(')');
                    break;
                case 3:
                    stringBuilder.Append(StringPool.Lookup(-187944752));
                    stringBuilder.Append(text);
                    stringBuilder.Append(')');
                    break;
            }
        }
        this.formatText = stringBuilder.ToString();
    }

    /// <summary>
    /// Builds a fraction pattern after a pooled prefix: '?' placeholders for the numerator, then
    /// '/', then the denominator. A positive d gives ceil(log10 d) placeholders and d itself, so 16
    /// gives ??/16, 10 gives ?/10 and 1 gives /1. A negative d gives |d| placeholders on both
    /// sides, so -3 gives ???/???; zero gives ?/?.
    /// </summary>
    private void BuildFractionPattern()
    {
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187944800));
        int num = this.fractionDenominator;
        int i = this.fractionDenominator;
        if (num < 0)
        {
            num = -i;
        }
        else if (num == 0)
        {
            num = 1;
        }
        else
        {
            num = (int)System.Math.Ceiling(System.Math.Log10((double)num));
        }
        for (int j = 0; j < num; j++)
        {
            stringBuilder.Append('?');
        }
        stringBuilder.Append('/');
        if (i < 0)
        {
            i = -i;
            for (int k = 0; k < i; k++)
            {
                stringBuilder.Append('?');
            }
        }
        else if (i == 0)
        {
            stringBuilder.Append('?');
        }
        else
        {
            stringBuilder.Append(i);
        }
        this.formatText = stringBuilder.ToString();
    }

    /// <summary>
    /// Sets formatText once all fields are read: a non-empty customPattern wins after
    /// ConvertQuotedPattern; otherwise formatType picks a builder, a pooled constant or an empty
    /// string.
    /// </summary>
    private void ResolvePattern()
    {
        this.formatText = this.customPattern;
        if (!string.IsNullOrEmpty(this.formatText))
        {
            this.formatText = this.ConvertQuotedPattern(this.formatText);
            return;
        }
        switch (this.formatType)
        {
            case 256:
            case 257:
            case 258:
            case 259:
                this.BuildNumberPattern();
                return;
            case 260:
                this.formatText = StringPool.Lookup(-187819433);
                return;
            case 261:
                this.formatText = this.ConvertQuotedPattern(this.dateTimePattern);
                return;
            case 262:
                this.BuildFractionPattern();
                return;
            case 263:
            case 264:
            case 265:
            case 266:
            case 267:
            case 269:
            case 270:
            case 271:
            case 273:
            case 274:
                // These types and unlisted ones keep the null or empty customPattern copied above.
                return;
            case 268:
                this.formatText = string.Empty;
                return;
            case 272:
                this.formatText = this.ConvertQuotedPattern(StringPool.Lookup(-187944789));
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Reads a length-prefixed run of tagged fields until a tag with field number 0, then resolves
    /// the pattern. The result therefore depends on the final field values, not on their order. A
    /// repeated field overwrites the earlier value, and the first list of ignored numbers and any
    /// unlisted number are skipped by wire type.
    /// </summary>
    internal void Deserialize(ByteReader2 reader)
    {
        reader.ReadLengthPrefix();
        int blockIndex = 0;
        while (true)
        {
            ReadToken token = reader.ReadTagWire();
            switch (token.fieldNumber)
            {
                case 0:
                    this.ResolvePattern();
                    return;
                case 1:
                    this.formatType = reader.ReadVarInt32();
                    continue;
                case 2:
                    this.decimalDigits = reader.ReadVarInt32();
                    continue;
                case 3:
                    this.currencyCode = reader.ReadString();
                    continue;
                case 4:
                    this.negativeStyle = reader.ReadVarInt32();
                    continue;
                case 5:
                    this.useThousandsSeparator = reader.ReadBool();
                    continue;
                case 6:
                    this.isAccounting = reader.ReadBool();
                    continue;
                case 7:
                    this.flagBits = reader.ReadVarUInt32();
                    continue;
                case 8:
                case 9:
                case 10:
                case 12:
                case 13:
                case 17:
                    break;
                case 11:
                    this.fractionDenominator = reader.ReadVarInt32();
                    continue;
                case 14:
                    this.dateTimePattern = reader.ReadString();
                    continue;
                case 15:
                    this.extraValue1 = reader.ReadVarUInt32();
                    continue;
                case 16:
                    this.extraValue2 = reader.ReadVarUInt32();
                    continue;
                case 18:
                    this.customPattern = reader.ReadString();
                    continue;
                // Field numbers above 18 are matched here; for anything other than 40 to 42 the
                // inner break falls through to SkipField.
                default:
                    switch (token.fieldNumber)
                    {
                        case 40:
                            this.extendedFlag = reader.ReadBool();
                            continue;
                        case 41:
                            this.chunkItem = ChunkItem.bznm(reader);
                            continue;
                        // Each field 42 creates a new LabelWriter with the next index; subFormat
                        // keeps only the last, while blockIndex counts all of them.
                        case 42:
                            {
                                LabelWriter writer = new LabelWriter(this.session);
                                writer.ParseBlock(reader, blockIndex);
                                this.subFormat = writer;
                                blockIndex++;
                                continue;
                            }
                    }
                    break;
            }
            // Reached only through break; handled fields continue past it.
            reader.SkipField(token.wireType);
        }
    }

    /// <summary>
    /// Rewrites single-quoted literals into double-quote or backslash escapes and expands the
    /// currency sign, 'a' in types 261 and 272, and the private-use marker. For example, 0.0 'kg'
    /// becomes 0.0 "kg", 'x' becomes \x, 'it''s' becomes "it's", and '''' becomes \'.
    /// </summary>
    private string ConvertQuotedPattern(string pattern)
    {
        char[] chars = pattern.ToCharArray();
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(chars.Length);
        bool openQuote = false;
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] == '\'')
            {
                bool hasDoubledQuote = false;
                int j;
                // Finds the closing quote; a doubled quote inside counts as a literal quote and is
                // stepped over. With no closing quote, j reaches the end and the rest of the
                // pattern is treated as quoted.
                for (j = i + 1; j < chars.Length; j++)
                {
                    if (chars[j] == '\'')
                    {
                        if (j + 1 >= chars.Length || chars[j + 1] != '\'')
                        {
                            break;
                        }
                        hasDoubledQuote = true;
                        j++;
                    }
                }
                if (hasDoubledQuote)
                {
                    // j == i + 3 means the quoted text was just one doubled quote, written as an
                    // escaped quote.
                    if (j == i + 3)
                    {
                        stringBuilder.Append('\\');
                        stringBuilder.Append('\'');
                    }
                    else
                    {
                        stringBuilder.Append('"');
                        for (int k = i + 1; k < j; k++)
                        {
                            stringBuilder.Append(chars[k]);
                            if (chars[k] == '\'')
                            {
                                k++;
                            }
                        }
                        stringBuilder.Append('"');
                    }
                }
                else if (j == i + 2)
                {
                    stringBuilder.Append('\\');
                    stringBuilder.Append(chars[i + 1]);
                }
                else
                {
                    stringBuilder.Append('"');
                    stringBuilder.Append(chars, i + 1, j - (i + 1));
                    stringBuilder.Append('"');
                }
                // Resumes at the closing quote; the loop's i++ then steps past it.
                i = j;
            }
            else if (chars[i] == '¤')
            {
                string text = FormatHelper.ResolveCodeName(this.currencyCode);
                if (!string.IsNullOrEmpty(text))
                {
                    stringBuilder.Append(text);
                }
                if (this.isAccounting)
                {
                    stringBuilder.Append('*');
                }
            }
            else if (chars[i] == 'a' && (this.formatType == 272 || this.formatType == 261))
            {
                stringBuilder.Append(StringPool.Lookup(-187944776));
            }
            else if (chars[i] == '\uE421')
            {
                stringBuilder.Append('@');
                stringBuilder.Append('"');
                openQuote = true;
            }
            else
            {
                stringBuilder.Append(chars[i]);
            }
        }
        if (openQuote)
        {
            stringBuilder.Append('"');
        }
        return stringBuilder.ToString();
    }
}
