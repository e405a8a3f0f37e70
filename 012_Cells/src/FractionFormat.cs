/// <summary>
/// Formats numbers as fractions from a pattern made of an optional whole-number section, a
/// numerator, a slash and a denominator. The constructor first scans the pattern to find where the
/// whole section ends, where the slash is and whether '?' padding applies. It then walks the whole,
/// numerator and denominator sections in turn, building a sub-formatter for each, plus a whole-only
/// formatter for values whose fraction is zero or rounds away. The denominator is either a fixed
/// number written in the pattern or a digit count that bounds the search in FindBestDenominator.
/// ApplyScale rounds a value to that denominator, and WriteScaled joins the whole part, numerator,
/// '/' and denominator into one output, merging each part's marks at its offset.
/// </summary>
internal sealed class FractionFormat : PatternNumberFormatter
{
    /// <summary>
    /// Null when the pattern has no whole section; WriteScaled uses that null to decide whether to
    /// split the integer part off before building the fraction.
    /// </summary>
    private PatternNumberFormatter wholeFormatter;

    /// <summary>
    /// Used by WriteWholeOnly when the fraction is zero or rounds to 0 or 1. It is either the whole
    /// formatter itself or a longer pattern in which the fraction's elements are replaced by
    /// spaces, pooled strings and '_' padding items.
    /// </summary>
    private PatternNumberFormatter wholeOnlyFormatter;

    private PatternNumberFormatter numeratorFormatter;

    /// <summary>
    /// Holds a SubFormatter, a TextLayoutEngine2 or a TemplateFormatter, depending on whether the
    /// denominator is fixed and whether it uses '?' or '*'/'_'.
    /// </summary>
    private CharScanner denominatorFormatter;

    /// <summary>
    /// Positive means a fixed denominator taken from the pattern, e.g. "/16" gives 16. Negative
    /// means minus the count of denominator placeholders, e.g. "/??" gives -2. It is zero only
    /// while the constructor runs.
    /// </summary>
    private int fixedDenominator;

    /// <summary>
    /// Ten to the power of the denominator digit count, e.g. 100 for two digits, so
    /// FindBestDenominator tries 2 to 99.
    /// </summary>
    private int maxDenominator;

    /// <summary>
    /// Ten to the power of minus the digit count, e.g. 0.01 for two digits; fractional parts at or
    /// below it are written with numerator 0 and denominator 1.
    /// </summary>
    private double minFraction;

    internal FractionFormat(FormatContext context, string pattern)
        : base(context)
    {
        // A null pattern falls back to the context's default fraction pattern.
        if (pattern == null)
        {
            pattern = context.GetFractionPattern();
        }
        char[] chars = pattern.ToCharArray();
        System.Text.StringBuilder buffer = new System.Text.StringBuilder(chars.Length);
        // ParsePattern may write a rewritten pattern into buffer; when it does, those characters
        // replace the input and buffer is emptied for reuse as the literal accumulator in the
        // passes below.
        if (ParsePattern(chars, 0, chars.Length, buffer) && buffer.Length > 0)
        {
            chars = StringHelpers.ToCharArray(buffer);
            buffer.Length = 0;
        }
        int pos = 0;
        int length = chars.Length;
        int wholeEnd = 0;
        int slashPos = -1;
        int digitEnd = -1;
        bool padded = false;
        bool questionDenominator = false;
        // First pass. A digit run that begins after a non-digit gap moves wholeEnd to the end of
        // the previous run. For "# ?/?": '#' sets digitEnd 1, the space is skipped, '?' at 2 sets
        // wholeEnd 1 and padded, and '/' at 3 sets questionDenominator and stops the scan.
        while (pos < length)
        {
            switch (chars[pos])
            {
                case '#':
                case '0':
                    // wholeEnd moves only when a gap separates this placeholder from the previous
                    // one. A '#' or '0' clears padded, so only the latest run decides padding.
                    if (digitEnd > 0 && digitEnd < pos)
                    {
                        wholeEnd = digitEnd;
                        padded = false;
                    }
                    pos++;
                    digitEnd = pos;
                    break;
                case '?':
                    if (digitEnd > 0 && digitEnd < pos)
                    {
                        wholeEnd = digitEnd;
                    }
                    padded = true;
                    pos++;
                    digitEnd = pos;
                    break;
                case '/':
                    slashPos = pos;
                    // Without a whole section the scan stops at the slash and padding is not
                    // tracked.
                    if (wholeEnd < 1)
                    {
                        padded = false;
                        pos = length;
                    }
                    else if (padded)
                    {
                        // A padded numerator marks the denominator as '?'-driven without scanning
                        // it.
                        questionDenominator = true;
                        pos = length;
                    }
                    else
                    {
                        // Otherwise the denominator is scanned to see whether it is made only of
                        // '?' placeholders. '#' and '0' clear onlyQuestionMarks only if they come
                        // before any '?'.
                        pos++;
                        digitEnd = -1;
                        bool onlyQuestionMarks = true;
                        while (pos < length)
                        {
                            switch (chars[pos])
                            {
                                case '#':
                                case '0':
                                    pos++;
                                    digitEnd = pos;
                                    if (!questionDenominator)
                                    {
                                        onlyQuestionMarks = false;
                                    }
                                    break;
                                case '?':
                                    questionDenominator = true;
                                    pos++;
                                    digitEnd = pos;
                                    break;
                                default:
                                    if (digitEnd > -1)
                                    {
                                        // After a placeholder, the digits 1 to 9 extend the
                                        // denominator run; any other character ends the scan.
                                        if (chars[pos] > '0' && chars[pos] <= '9')
                                        {
                                            pos++;
                                            digitEnd = pos;
                                        }
                                        else
                                        {
                                            pos = length;
                                        }
                                    }
                                    else
                                    {
                                        pos = CharScanner.SkipElement(chars, pos, length);
                                    }
                                    break;
                            }
                        }
                        if (questionDenominator && onlyQuestionMarks)
                        {
                            padded = true;
                        }
                    }
                    break;
                default:
                    pos = CharScanner.SkipElement(chars, pos, length);
                    break;
            }
        }
        // Second pass over the whole section. simple stays true only while the placeholders are
        // contiguous '0' or '#' with no '?', '*' or '_', and then SubFormatter is chosen over
        // PatternFormat.
        bool simple = true;
        bool hasZero = false;
        System.Text.StringBuilder wholeOnly = new System.Text.StringBuilder(chars.Length);
        int wholeLength = 0;
        bool wholeOnlySimple = true;
        digitEnd = -1;
        pos = 0;
        int literalStart = 0;
        if (wholeEnd > 0)
        {
            while (pos < wholeEnd)
            {
                switch (chars[pos])
                {
                    case '0':
                        if (digitEnd > -1 && digitEnd < pos)
                        {
                            simple = false;
                        }
                        hasZero = true;
                        digitEnd = pos + 1;
                        break;
                    case '#':
                        if (digitEnd > -1 && digitEnd < pos)
                        {
                            simple = false;
                        }
                        // Once a '0' has been seen, each later '#' is rewritten to '0', so "#0#"
                        // becomes "#00".
                        if (hasZero)
                        {
                            chars[pos] = '0';
                        }
                        digitEnd = pos + 1;
                        break;
                    case '?':
                        simple = false;
                        digitEnd = pos + 1;
                        break;
                    case '[':
                        if (literalStart < pos)
                        {
                            buffer.Append(chars, literalStart, pos - literalStart);
                        }
                        // A bracket section is read into buffer by LocaleProvider, and scanning
                        // resumes after it.
                        pos = LocaleProvider.ReadBracketSection(chars, pos, length, buffer, false);
                        literalStart = pos;
                        continue;
                    // '*' and '_' take the next character as their operand, so both characters are
                    // skipped together.
                    case '*':
                    case '_':
                        simple = false;
                        pos++;
                        if (pos < length)
                        {
                            pos++;
                        }
                        continue;
                    default:
                        // A non-negative result is the position at which to continue. A negative
                        // result encodes the next position as -p-1, e.g. -6 means 5, and a new
                        // literal run starts there.
                        pos = ReadLiteral(chars, pos, length, literalStart, buffer);
                        if (pos >= 0)
                        {
                            continue;
                        }
                        pos = -pos - 1;
                        literalStart = pos;
                        continue;
                }
                pos++;
            }
            // If any literal was moved into buffer, the whole-only text is buffer plus the
            // unflushed tail; otherwise it is the raw prefix up to wholeEnd.
            if (literalStart > 0)
            {
                wholeOnly.Append(buffer.ToString());
                if (literalStart < wholeEnd)
                {
                    wholeOnly.Append(chars, literalStart, wholeEnd - literalStart);
                }
            }
            else
            {
                wholeOnly.Append(chars, 0, wholeEnd);
            }
            if (simple)
            {
                wholeOnlySimple = true;
                wholeFormatter = new SubFormatter(LocaleProvider, wholeOnly.ToString());
            }
            else
            {
                wholeOnlySimple = false;
                PatternFormat wholePattern = new PatternFormat(LocaleProvider, wholeOnly.ToString());
                wholeFormatter = wholePattern;
            }
            // Done after wholeFormatter is built, so only the whole-only pattern gets a trailing
            // '0' and still shows a digit for a value of zero.
            if (!hasZero)
            {
                wholeOnly[wholeEnd - 1] = '0';
            }
            wholeLength = wholeOnly.Length;
        }
        // Third pass, over the numerator from wholeEnd to the slash. pos is already at wholeEnd
        // after the loop above. When padded, each numerator element is also mirrored into the
        // whole-only pattern.
        simple = true;
        hasZero = false;
        digitEnd = -1;
        literalStart = wholeEnd;
        while (pos < slashPos)
        {
            switch (chars[pos])
            {
                case '0':
                    hasZero = true;
                    if (padded)
                    {
                        wholeOnlySimple = false;
                        wholeOnly.Append(StringPool.Lookup(-187825223));
                    }
                    break;
                case '#':
                    if (hasZero)
                    {
                        chars[pos] = '0';
                        break;
                    }
                    // A '#' that comes before any '0' is dropped from the numerator. Its position
                    // in buffer is stored as -length-2, e.g. length 3 gives -5, so that the fix-up
                    // below can insert a '0' there.
                    if (literalStart < pos)
                    {
                        buffer.Append(chars, literalStart, pos - literalStart);
                    }
                    pos++;
                    literalStart = pos;
                    digitEnd = -buffer.Length - 2;
                    continue;
                case '?':
                    simple = false;
                    if (padded)
                    {
                        wholeOnly.Append(' ');
                    }
                    // Stores a 1-based offset into buffer followed by the pending literal run, so
                    // the last '?' can be found again later.
                    digitEnd = buffer.Length + pos - literalStart + 1;
                    break;
                case '[':
                    if (literalStart < pos)
                    {
                        buffer.Append(chars, literalStart, pos - literalStart);
                    }
                    pos = LocaleProvider.ReadBracketSection(chars, pos, length, buffer, false);
                    literalStart = pos;
                    continue;
                case '*':
                case '_':
                    simple = false;
                    if (padded)
                    {
                        wholeOnlySimple = false;
                        wholeOnly.Append(chars[pos]);
                    }
                    pos++;
                    if (pos < length)
                    {
                        if (padded)
                        {
                            wholeOnly.Append(chars[pos]);
                        }
                        pos++;
                    }
                    continue;
                default:
                    if (padded)
                    {
                        wholeOnlySimple = false;
                        AppendPadding(chars, pos, length, wholeOnly);
                    }
                    pos = ReadLiteral(chars, pos, length, literalStart, buffer);
                    if (pos >= 0)
                    {
                        continue;
                    }
                    pos = -pos - 1;
                    literalStart = pos;
                    continue;
            }
            pos++;
        }
        // If the numerator has no '0', its last placeholder becomes '0' so that at least one digit
        // is shown. A positive digitEnd points at a '?', and a value below -1 points at a dropped
        // '#'.
        if (!hasZero)
        {
            if (digitEnd > 0)
            {
                if (buffer.Length < digitEnd)
                {
                    // If buffer has not grown past the offset, the '?' is still in chars. For
                    // buffer length 2, literalStart 4 and '?' at 6, digitEnd is 5 and the index is
                    // 4+5-2-1 = 6.
                    chars[literalStart + digitEnd - buffer.Length - 1] = '0';
                }
                else
                {
                    buffer[digitEnd - 1] = '0';
                }
            }
            else if (digitEnd < -1)
            {
                digitEnd = -digitEnd - 2;
                buffer.Insert(digitEnd, '0');
            }
        }
        string section;
        // The numerator text is buffer plus the remaining tail if anything was flushed; otherwise
        // it is the raw slice between wholeEnd and the slash.
        if (literalStart > wholeEnd)
        {
            if (literalStart < slashPos)
            {
                buffer.Append(chars, literalStart, slashPos - literalStart);
            }
            section = buffer.ToString();
            buffer.Length = 0;
        }
        else
        {
            section = new string(chars, wholeEnd, slashPos - wholeEnd);
        }
        if (simple)
        {
            numeratorFormatter = new SubFormatter(LocaleProvider, section);
        }
        else
        {
            PatternFormat numeratorPattern = new PatternFormat(LocaleProvider, section);
            numeratorFormatter = numeratorPattern;
        }
        // At the slash position, padding adds one more pooled string to the whole-only pattern.
        if (padded)
        {
            wholeOnly.Append(StringPool.Lookup(-187825280));
        }
        // Fourth pass, over the denominator. It counts placeholders, collects fixed digits, and
        // mirrors each element into the whole-only pattern whether or not padded is set.
        simple = true;
        hasZero = false;
        buffer.Length = 0;
        digitEnd = -1;
        fixedDenominator = 0;
        int denominatorDigits = 0;
        slashPos++;
        pos = slashPos;
        literalStart = pos;
        while (pos < length)
        {
            switch (chars[pos])
            {
                case '0':
                    // A placeholder that follows a gap is not part of the denominator; a pooled
                    // string takes its place in buffer and the character is skipped.
                    if (digitEnd > -1 && digitEnd < pos)
                    {
                        if (literalStart < pos)
                        {
                            buffer.Append(chars, literalStart, pos - literalStart);
                        }
                        buffer.Append(StringPool.Lookup(-187825269));
                        literalStart = pos + 1;
                    }
                    else
                    {
                        hasZero = true;
                        denominatorDigits++;
                        // A '0' right after fixed digits scales them, so "/10" becomes 1 and then
                        // 10.
                        if (fixedDenominator > 0)
                        {
                            fixedDenominator *= 10;
                        }
                        digitEnd = pos + 1;
                    }
                    wholeOnlySimple = false;
                    wholeOnly.Append(StringPool.Lookup(-187825223));
                    break;
                case '#':
                    if (digitEnd > -1 && digitEnd < pos)
                    {
                        if (literalStart < pos)
                        {
                            buffer.Append(chars, literalStart, pos - literalStart);
                        }
                        buffer.Append(StringPool.Lookup(-187825269));
                        literalStart = pos + 1;
                    }
                    else
                    {
                        if (hasZero)
                        {
                            chars[pos] = '0';
                        }
                        denominatorDigits++;
                        digitEnd = pos + 1;
                    }
                    break;
                case '?':
                    if (digitEnd > -1 && digitEnd < pos)
                    {
                        if (literalStart < pos)
                        {
                            buffer.Append(chars, literalStart, pos - literalStart);
                        }
                        buffer.Append(StringPool.Lookup(-187825269));
                        literalStart = pos + 1;
                    }
                    else
                    {
                        denominatorDigits++;
                        simple = false;
                        wholeOnly.Append(' ');
                        digitEnd = pos + 1;
                    }
                    break;
                case '[':
                    if (literalStart < pos)
                    {
                        buffer.Append(chars, literalStart, pos - literalStart);
                    }
                    pos = LocaleProvider.ReadBracketSection(chars, pos, length, buffer, false);
                    literalStart = pos;
                    continue;
                case '*':
                case '_':
                    simple = false;
                    wholeOnlySimple = false;
                    wholeOnly.Append(chars[pos]);
                    pos++;
                    if (pos < length)
                    {
                        wholeOnly.Append(chars[pos]);
                        pos++;
                    }
                    continue;
                default:
                    // The digits 1 to 9 are taken as fixed denominator digits only before any
                    // placeholder or directly after the previous digit, e.g. "/16" gives 1 and
                    // then 16. Other characters are read as literals.
                    if ((digitEnd < 0 || digitEnd == pos) && chars[pos] > '0' && chars[pos] <= '9')
                    {
                        if (fixedDenominator <= 0)
                        {
                            fixedDenominator = chars[pos] - '0';
                        }
                        else
                        {
                            fixedDenominator = fixedDenominator * 10 + (chars[pos] - '0');
                        }
                        digitEnd = pos + 1;
                        break;
                    }
                    pos = ReadLiteral(chars, pos, length, literalStart, buffer);
                    if (pos >= 0)
                    {
                        continue;
                    }
                    pos = -pos - 1;
                    literalStart = pos;
                    continue;
            }
            pos++;
        }
        // Text after the last denominator digit is copied into the whole-only pattern.
        if (digitEnd > -1 && digitEnd < length)
        {
            wholeOnly.Append(chars, digitEnd, length - digitEnd);
        }
        if (literalStart > slashPos)
        {
            if (literalStart < length)
            {
                buffer.Append(chars, literalStart, length - literalStart);
            }
            section = buffer.ToString();
            buffer.Length = 0;
        }
        else
        {
            section = new string(chars, slashPos, length - slashPos);
        }
        // A fixed denominator uses TemplateFormatter. Otherwise '?', '*' or '_' select
        // TextLayoutEngine2, and plain placeholders select SubFormatter.
        if (fixedDenominator == 0)
        {
            if (simple)
            {
                denominatorFormatter = new SubFormatter(LocaleProvider, section);
            }
            else
            {
                denominatorFormatter = new TextLayoutEngine2(LocaleProvider, section);
            }
            buffer.Length = 0;
        }
        else
        {
            denominatorFormatter = new TemplateFormatter(LocaleProvider, section);
        }
        // A digit count is stored negated, e.g. "/???" gives -3, so maxDenominator is 1000 and
        // minFraction is 0.001.
        if (fixedDenominator == 0)
        {
            fixedDenominator = -denominatorDigits;
        }
        if (fixedDenominator < 0)
        {
            maxDenominator = (int)System.Math.Pow(10.0, -fixedDenominator);
            minFraction = System.Math.Pow(10.0, fixedDenominator);
        }
        // A separate whole-only formatter is built when the denominator uses '?' or the whole-only
        // pattern grew past the whole section. Otherwise it shares wholeFormatter, and it stays
        // null when there is no whole section.
        if (questionDenominator || wholeLength > 0 && wholeOnly.Length > wholeLength)
        {
            if (wholeOnlySimple)
            {
                wholeOnlyFormatter = new SubFormatter(LocaleProvider, wholeOnly.ToString());
                return;
            }
            PatternFormat wholeOnlyPattern = new PatternFormat(LocaleProvider, wholeOnly.ToString());
            wholeOnlyFormatter = wholeOnlyPattern;
            return;
        }
        if (wholeLength > 0)
        {
            wholeOnlyFormatter = wholeFormatter;
        }
    }

    /// <summary>
    /// Turns the literal at pos into '_' padding items. Quoted text gives one '_' pair per
    /// character up to the closing quote, a backslash escape gives '_' plus the escaped character,
    /// and any other character gives a single pair.
    /// </summary>
    private void AppendPadding(char[] chars, int pos, int length, System.Text.StringBuilder target)
    {
        char current = chars[pos];
        if (current == '"')
        {
            pos++;
            while (pos < length)
            {
                if (chars[pos] == '"')
                {
                    return;
                }
                target.Append('_');
                target.Append(chars[pos]);
                pos++;
            }
            return;
        }
        if (current == '\\')
        {
            target.Append('_');
            pos++;
            if (pos < length)
            {
                target.Append(chars[pos]);
            }
            return;
        }
        target.Append('_');
        target.Append(current);
    }

    /// <summary>
    /// Rounds the magnitude to the nearest multiple of 1/scale and then restores the sign. With a
    /// fixed denominator of 4, 2.3 gives floor(9.2+0.5)/4 = 2.25. With a digit count, the scale is
    /// searched from the fractional part.
    /// </summary>
    protected override double ApplyScale(double value)
    {
        if (NumericText.IsNormalDouble(value))
        {
            return 0.0;
        }
        bool negative = value < 0.0;
        if (negative)
        {
            value = -value;
        }
        int scale;
        if (fixedDenominator > 0)
        {
            scale = fixedDenominator;
        }
        else
        {
            scale = FindBestDenominator(value - System.Math.Floor(value));
        }
        value = System.Math.Floor(value * scale + 0.5) / scale;
        if (negative)
        {
            return -value;
        }
        return value;
    }

    /// <summary>
    /// Works on the magnitude. With a whole formatter, value becomes the fractional part, and an
    /// exact integer goes straight to the whole-only form.
    /// </summary>
    internal override void WriteScaled(RenderContext3 context, double value, MarkedText output)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder();
        bool negative = value < 0.0;
        if (negative)
        {
            value = -value;
        }
        double whole = System.Math.Floor(value);
        if (wholeFormatter != null)
        {
            value -= whole;
            if (value == 0.0)
            {
                WriteWholeOnly(context, negative ? -whole : whole, output, text);
                return;
            }
        }
        double numerator;
        int denominator;
        if (fixedDenominator > 0)
        {
            numerator = value * fixedDenominator;
            // A numerator at or above 32767.5 writes the context's overflow character instead of
            // text.
            if (numerator >= 32767.5)
            {
                output.SetSingleChar(context.GetOverflowChar());
                return;
            }
            if (wholeFormatter != null)
            {
                // With a whole part, a numerator that rounds to 0 or to the denominator is written
                // in whole-only form, carrying into the next integer. For 2.99 with "/8", 0.99*8 =
                // 7.92 rounds to 8, so 3 is written.
                int rounded = (int)(numerator + 0.5);
                if (rounded == 0)
                {
                    WriteWholeOnly(context, negative ? -whole : whole, output, text);
                    return;
                }
                if (rounded == fixedDenominator)
                {
                    WriteWholeOnly(context, negative ? -whole - 1.0 : whole + 1.0, output, text);
                    return;
                }
            }
            denominator = fixedDenominator;
        }
        else
        {
            // Fractional parts at or below minFraction are written as 0 over 1.
            if (value <= minFraction)
            {
                numerator = 0.0;
                denominator = 1;
            }
            else
            {
                // Without a whole formatter, only the fractional part drives the search, but the
                // numerator covers the full value. For 1.5 with "?/?", the search over 2 to 9 ends
                // at 8 because ties go to the later candidate, the numerator is 12, and gcd 4
                // reduces it to 3/2.
                denominator = FindBestDenominator((wholeFormatter != null) ? value : (value - whole));
                numerator = value * denominator;
            }
            int rounded = (int)(numerator + 0.5);
            if (rounded == 0)
            {
                if (wholeFormatter != null)
                {
                    WriteWholeOnly(context, negative ? -whole : whole, output, text);
                    return;
                }
                // Without a whole part, a fraction that rounds to zero keeps its unrounded
                // numerator over a denominator of 1.
                denominator = 1;
            }
            else if (rounded == denominator)
            {
                if (wholeFormatter != null)
                {
                    WriteWholeOnly(context, negative ? -whole - 1.0 : whole + 1.0, output, text);
                    return;
                }
                // A fraction that rounds up to a whole is written as 1 over 1 when there is no
                // whole part.
                numerator = 1.0;
                denominator = 1;
            }
            else
            {
                // Reduces by the common divisor of the denominator and the rounded numerator; the
                // numerator stays a double and is divided unrounded.
                int divisor = StatisticsHelper.Gcd(denominator, rounded);
                if (divisor > 1)
                {
                    denominator /= divisor;
                    numerator /= divisor;
                }
            }
        }
        MarkedText part;
        // The minus sign is written before the whole part and then cleared, so the numerator is
        // formatted as positive.
        if (wholeFormatter != null)
        {
            if (negative)
            {
                text.Append('-');
            }
            part = wholeFormatter.FormatValue(context, System.TypeCode.Double, whole);
            // The current text length is passed so that the part's marks line up with where its
            // characters are appended.
            MergeMarks(output, part, text.Length);
            if (!part.IsTextEmpty())
            {
                text.Append(part.GetChars());
            }
            negative = false;
        }
        part = numeratorFormatter.FormatValue(context, System.TypeCode.Double, negative ? -numerator : numerator);
        MergeMarks(output, part, text.Length);
        if (!part.IsTextEmpty())
        {
            text.Append(part.GetChars());
        }
        text.Append('/');
        if (denominatorFormatter != null)
        {
            part = denominatorFormatter.FormatValue(context, System.TypeCode.Int32, denominator);
            MergeMarks(output, part, text.Length);
            if (!part.IsTextEmpty())
            {
                text.Append(part.GetChars());
            }
        }
        // The whole text is stored as a single fraction-kind value once all parts are joined.
        output.SetChars(FormatKind.Fraction, StringHelpers.ToCharArray(text));
    }

    /// <summary>
    /// Formats through wholeOnlyFormatter and appends the result to text, which is still empty when
    /// called from WriteScaled.
    /// </summary>
    private void WriteWholeOnly(RenderContext3 context, double value, MarkedText output, System.Text.StringBuilder text)
    {
        MarkedText part = wholeOnlyFormatter.FormatValue(context, System.TypeCode.Double, value);
        MergeMarks(output, part, text.Length);
        if (!part.IsTextEmpty())
        {
            text.Append(part.GetChars());
        }
        output.SetChars(FormatKind.Fraction, StringHelpers.ToCharArray(text));
    }

    /// <summary>
    /// Tries each candidate from 2 up to maxDenominator-1 and measures how far fraction*candidate
    /// is from the nearest integer. Ties go to the larger candidate because of "&lt;=". With
    /// maxDenominator at 2 or below, the loop does not run and 2 is returned. For 0.333 and a limit
    /// of 10, 3 gives an error of 0.001, 6 gives 0.002 and 9 gives 0.003, so 3 is chosen.
    /// </summary>
    private int FindBestDenominator(double fraction)
    {
        int result = 2;
        double bestError = 1.0;
        for (int candidate = 2; candidate < maxDenominator; candidate++)
        {
            double error = fraction * candidate;
            error -= System.Math.Floor(error);
            if (error < 0.5)
            {
                if (error <= bestError)
                {
                    bestError = error;
                    result = candidate;
                }
            }
            else
            {
                error = 1.0 - error;
                if (error <= bestError)
                {
                    bestError = error;
                    result = candidate;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Both the numerator and the denominator formatters must match; the whole formatter is not
    /// consulted.
    /// </summary>
    public override bool Matches(Condition condition)
    {
        if (!numeratorFormatter.Matches(condition))
        {
            return false;
        }
        return denominatorFormatter.Matches(condition);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override FormatKind GetCategory()
    {
        return FormatKind.Fraction;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueType GetAlignment()
    {
        return ValueType.Numeric;
    }
}
