/// <summary>
/// Turns cell values into display text under a number format, and parses plain text back into typed
/// values. FormatValue dispatches on the value's runtime type. Numbers try FormatFraction first and
/// otherwise go to one shared TextLayout3. Dates run their format through StripDateToken,
/// NormalizeDateTokens and NormalizeTimeTokens before .NET date formatting, and any color found
/// along the way is returned through the ref parameter. ParseFormat separately translates a format
/// string into text, kind, a quoted-text flag and a color, and ParseValue tries boolean, number and
/// date in that order.
/// </summary>
internal sealed class ValueFormatter
{
    /// <summary>
    /// The static initializer builds this once, and every FormatDouble call shares it.
    /// </summary>
    private static TextLayout3 layout = ValueFormatter.CreateLayout();

    private static TextLayout3 CreateLayout()
    {
        // The font comes from the last chart of a new Workbook. The culture is the one current
        // when the type initializes, so later culture changes do not reach this layout.
        FontSpec fontSpec = new Workbook().GetLastChart().bmkp();
        return new TextLayout3(global::System.Globalization.CultureInfo.CurrentCulture, fontSpec.tjc(), fontSpec.tiz(), global::System.Drawing.FontStyle.Regular);
    }

    public static string FormatValue(object obj, string format, ref global::System.Drawing.Color color)
    {
        // For any non-null value, this one format returns the value's own ToString text before any
        // type check. A null value under it still reaches the null case below.
        if (format == StringPool.Lookup(-187819433) && obj != null)
        {
            return obj.ToString();
        }
        // An int is widened to double and then formatted exactly like a double.
        if (obj is int)
        {
            return ValueFormatter.FormatDouble((double)((int)obj), format, ref color);
        }
        if (obj is double)
        {
            return ValueFormatter.FormatDouble((double)obj, format, ref color);
        }
        if (obj is string)
        {
            return ValueFormatter.FormatString((string)obj, format, ref color);
        }
        if (obj is global::System.DateTime)
        {
            return ValueFormatter.FormatDate((global::System.DateTime)obj, format, ref color);
        }
        if (obj is bool)
        {
            // bool.ToString gives True or False, so the result is TRUE or FALSE.
            return ((bool)obj).ToString().ToUpper();
        }
        if (obj is char)
        {
            return ValueFormatter.FormatString(obj.ToString(), format, ref color);
        }
        if (obj == null)
        {
            // Null is formatted as the number 0 under the given format.
            return ValueFormatter.FormatDouble(0.0, format, ref color);
        }
        // Any other type yields an empty string and leaves color untouched.
        return string.Empty;
    }

    public static string FormatDouble(double value, string format, ref global::System.Drawing.Color color)
    {
        // Without a format, the value uses double.ToString under the current culture.
        if (format == null || format.Length == 0)
        {
            return value.ToString();
        }
        // FormatFraction returns empty for every format except its two fraction formats, so only
        // those two skip the layout.
        string text = ValueFormatter.FormatFraction(format, value);
        if (text != string.Empty)
        {
            return text;
        }
        MarkedText markedText = ValueFormatter.layout.RenderByName((object)value, format, true);
        // Text and None results return without touching color. For other kinds, color changes only
        // when the rendered color is not empty.
        if (markedText.GetKind() == FormatKind.Text || markedText.GetKind() == FormatKind.None)
        {
            return markedText.GetText();
        }
        text = markedText.GetText();
        if (!markedText.GetColor().IsEmpty)
        {
            color = markedText.GetColor();
        }
        return text;
    }

    internal static object[] ParseFormat(string str)
    {
        // Passes IFontProvider.USA as the locale, so the Germany and Italy letter mappings stay
        // off.
        return ValueFormatter.ParseFormat(str, IFontProvider.USA);
    }

    /// <summary>
    /// Scans the format once, copying or translating each character into builder, while
    /// localeBuilder collects the locale part of bracket sections. The result array holds, in
    /// order, the translated string, the FormatKind, whether quoted text appeared, and a Color that
    /// stays Empty unless a bracket names one. Later tokens can overwrite kind: date letters, '@',
    /// fraction slashes and exponents set it unconditionally, while '#' and '0' set Number only
    /// while kind is still None.
    /// </summary>
    internal static object[] ParseFormat(string str, IFontProvider locale)
    {
        FormatKind kind = FormatKind.None;
        bool hasQuotedText = false;
        int length = str.Length;
        global::System.Text.StringBuilder builder = new global::System.Text.StringBuilder(length);
        global::System.Text.StringBuilder localeBuilder = new global::System.Text.StringBuilder(length);
        global::System.Drawing.Color color = global::System.Drawing.Color.Empty;
        int index = 0;
        while (index < length)
        {
            char c = str[index];
            switch (c)
            {
                // Copies the double-quoted run with both quotes. The inner loop stops on the
                // closing quote and the outer increment steps past it, so for "ab" four characters
                // are copied and index ends at 4. An unclosed quote copies to the end of the
                // format.
                case '"':
                    hasQuotedText = true;
                    builder.Append(str[index]);
                    index++;
                    while (index < length)
                    {
                        builder.Append(str[index]);
                        if (str[index] == '"')
                        {
                            break;
                        }
                        index++;
                    }
                    break;
                // After the pooled opening text, the loop consumes only further single quotes and
                // backslash pairs, copying each escaped character. The first other character ends
                // the run, and a closing double quote is written. Stepping index back lets the
                // outer increment land on that character, so for '\x0 the x is copied and scanning
                // resumes at 0.
                case '\'':
                    {
                        hasQuotedText = true;
                        builder.Append(StringPool.Lookup(-187775507));
                        bool reachedEnd = false;
                        while (true)
                        {
                            index++;
                            if (index >= length)
                            {
                                reachedEnd = true;
                                break;
                            }
                            if (str[index] == '\'')
                            {
                                builder.Append('\'');
                            }
                            else
                            {
                                if (str[index] != '\\')
                                {
                                    break;
                                }
                                // A backslash as the last character ends the run.
                                if (index + 1 >= length)
                                {
                                    reachedEnd = true;
                                    break;
                                }
                                builder.Append(str[index + 1]);
                                index++;
                            }
                        }
                        builder.Append('"');
                        if (!reachedEnd)
                        {
                            index--;
                        }
                        break;
                    }
                case '#':
                case '0':
                    if (kind == FormatKind.None)
                    {
                        kind = FormatKind.Number;
                    }
                    builder.Append(str[index]);
                    break;
                // Only the asterisk is dropped; the character after it is handled normally on the
                // next pass.
                case '*':
                    break;
                case '/':
                    // A slash counts as a fraction bar when a '?' sits directly after or directly
                    // before it, as in ?/? or # ?/8.
                    if (index + 1 < str.Length && str[index + 1] == '?')
                    {
                        kind = FormatKind.Fraction;
                    }
                    else if (index > 0 && str[index - 1] == '?')
                    {
                        kind = FormatKind.Fraction;
                    }
                    builder.Append(str[index]);
                    break;
                case '[':
                    {
                        // Bracket content is not copied as a whole. After the first '$',
                        // characters go to builder until a '-' appears; after a '-', they go to
                        // localeBuilder. The '$' and '-' themselves reach only bracketBuilder, so
                        // [$€-407] gives € in builder and 407 in localeBuilder. The loop leaves
                        // index on ']' and the outer increment skips it.
                        global::System.Text.StringBuilder bracketBuilder = new global::System.Text.StringBuilder();
                        bool hasCurrency = false;
                        bool hasLocale = false;
                        index++;
                        while (index < length)
                        {
                            if (str[index] == ']')
                            {
                                break;
                            }
                            if (str[index] == '-')
                            {
                                hasLocale = true;
                            }
                            else if (str[index] == '$' && !hasCurrency)
                            {
                                hasLocale = false;
                                hasCurrency = true;
                            }
                            else if (hasLocale)
                            {
                                localeBuilder.Append(str[index]);
                            }
                            else if (hasCurrency)
                            {
                                builder.Append(str[index]);
                            }
                            bracketBuilder.Append(str[index]);
                            index++;
                        }
                        // Only brackets that contain neither '$' nor '-' are tested against the
                        // color pattern, and the matched text is read as a color name.
                        if (!hasCurrency && !hasLocale)
                        {
                            global::System.Text.RegularExpressions.Match match = global::System.Text.RegularExpressions.Regex.Match(bracketBuilder.ToString(), StringPool.Lookup(-187775672), global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
                            if (match.Success)
                            {
                                color = global::System.Drawing.Color.FromName(match.Value);
                            }
                        }
                        break;
                    }
                case '@':
                    kind = FormatKind.Text;
                    builder.Append(str[index]);
                    break;
                case 'M':
                case 'm':
                    {
                        // The run count includes only lowercase 'm' letters after the first one.
                        // The run becomes minutes (m) when the character just before or just after
                        // it is h, s or ':', and months (M) otherwise. So h:mm gives mm and mm/dd
                        // gives MM, while a space between h and mm gives months.
                        kind = FormatKind.DateTime;
                        int i;
                        for (i = index + 1; i < length; i++)
                        {
                            if (str[i] != 'm')
                            {
                                break;
                            }
                        }
                        if ((index > 0 && ValueFormatter.IsTimeFormatChar(str[index - 1])) || (i < length && ValueFormatter.IsTimeFormatChar(str[i])))
                        {
                            builder.Append('m', i - index);
                        }
                        else
                        {
                            builder.Append('M', i - index);
                        }
                        index = i;
                        // index already points past the run, so the shared increment at the end of
                        // the loop must be skipped.
                        continue;
                    }
                case '_':
                    // The underscore and the character after it are both dropped; an underscore at
                    // the very end is dropped alone.
                    if (index != length - 1)
                    {
                        index++;
                    }
                    break;
                case 'H':
                case 'h':
                    kind = FormatKind.DateTime;
                    // Each hour letter becomes a single 'H' unless it directly follows a lowercase
                    // 'h' and is not followed by ':'. So hh:mm keeps both letters as HH, while hhh
                    // collapses to one H.
                    if (index == 0 || str[index - 1] != 'h' || (index < str.Length - 1 && str[index + 1] == ':'))
                    {
                        builder.Append('H');
                    }
                    break;
                case 'G':
                case 'g':
                    // Under Italy the letter maps to day ('d') and the General check is not made.
                    if (locale == IFontProvider.Italy)
                    {
                        kind = FormatKind.DateTime;
                        builder.Append('d');
                        break;
                    }
                    builder.Append(str[index]);
                    // The General check reads six characters ahead, and every one of them must
                    // match for the word to count.
                    if (index + 6 >= length || (str[index + 1] | ' ') != 'e' || (str[index + 2] | ' ') != 'n' || (str[index + 3] | ' ') != 'e' || (str[index + 4] | ' ') != 'r' || (str[index + 5] | ' ') != 'a' || (str[index + 6] | ' ') != 'l')
                    {
                        break;
                    }
                    kind = FormatKind.Text;
                    builder.Append(str, index + 1, 6);
                    break;
                case 'T':
                    // Under Germany, T maps to 'd' and J (below) maps to 'y'; under other locales
                    // the letter is copied unchanged.
                    if (locale == IFontProvider.Germany)
                    {
                        kind = FormatKind.DateTime;
                        builder.Append('d');
                        break;
                    }
                    builder.Append('T');
                    break;
                case 'J':
                    if (locale == IFontProvider.Germany)
                    {
                        kind = FormatKind.DateTime;
                        builder.Append('y');
                        break;
                    }
                    builder.Append('J');
                    break;
                case 'D':
                case 'd':
                    // Day and year letters of either case are written in lowercase, as .NET custom
                    // formats expect.
                    kind = FormatKind.DateTime;
                    builder.Append('d');
                    break;
                case 'Y':
                case 'y':
                    kind = FormatKind.DateTime;
                    builder.Append('y');
                    break;
                case 'A':
                case 'a':
                    // A run of three or more 'a' characters is treated as a weekday name: exactly
                    // three gives the short form and more gives the long form. Only the adjacent
                    // 'a' characters are counted.
                    if (str.Length - index >= 3)
                    {
                        int count = 1;
                        for (int k = index + 1; k < str.Length; k++)
                        {
                            if (str[k] == 'a')
                            {
                                count++;
                            }
                            else
                            {
                                break;
                            }
                        }
                        if (count >= 3)
                        {
                            kind = FormatKind.DateTime;
                            if (count == 3)
                            {
                                builder.Append(StringPool.Lookup(-187775743));
                            }
                            else
                            {
                                builder.Append(StringPool.Lookup(-187775733));
                            }
                            index += count - 1;
                            break;
                        }
                    }
                    // Case-insensitive AM/PM check on a, m, '/', p, m. Outside Germany, the pooled
                    // designator is appended and every 'H' already in builder becomes 'h', so only
                    // hours written before the marker switch to the 12-hour form. Under Germany
                    // this happens only when the format does not start with the pooled prefix,
                    // although kind still becomes DateTime. The four matched characters are then
                    // skipped.
                    if (str.Length > index + 4 && (str[index + 1] | ' ') == 'm' && str[index + 2] == '/' && (str[index + 3] | ' ') == 'p' && (str[index + 4] | ' ') == 'm')
                    {
                        if (locale == IFontProvider.Germany)
                        {
                            kind = FormatKind.DateTime;
                            if (!str.StartsWith(StringPool.Lookup(-187775716)))
                            {
                                builder.Append(StringPool.Lookup(-187821554));
                                builder.Replace('H', 'h');
                            }
                        }
                        else
                        {
                            builder.Append(StringPool.Lookup(-187821554));
                            builder.Replace('H', 'h');
                            kind = FormatKind.DateTime;
                        }
                        index += 4;
                        break;
                    }
                    // Under Italy, a lone 'a' that is neither a weekday run nor AM/PM maps to year
                    // ('y').
                    if (locale == IFontProvider.Italy)
                    {
                        kind = FormatKind.DateTime;
                        builder.Append('y');
                        break;
                    }
                    builder.Append(str[index]);
                    break;
                case '\\':
                    // A backslash is kept only before a character other than space, apostrophe,
                    // '-' or '/'. The escaped character itself is handled on the next pass, and a
                    // trailing backslash is dropped.
                    if (index + 1 < length)
                    {
                        char next = str[index + 1];
                        if (next != ' ' && next != '\'' && next != '-' && next != '/')
                        {
                            builder.Append(str[index]);
                        }
                    }
                    break;
                case 'E':
                case 'e':
                    // E marks an exponent only after '#', '.' or '0'. The letter becomes 'E' and a
                    // following '+' is skipped, so 0.00E+00 becomes 0.00E00; anywhere else,
                    // including position 0, the letter is copied.
                    if (index > 0)
                    {
                        char previous = str[index - 1];
                        if (previous == '#' || previous == '.' || previous == '0')
                        {
                            kind = FormatKind.Scientific;
                            builder.Append('E');
                            if (index + 1 < length && str[index + 1] == '+')
                            {
                                index++;
                            }
                        }
                        else
                        {
                            builder.Append(str[index]);
                        }
                    }
                    else
                    {
                        builder.Append(str[index]);
                    }
                    break;
                default:
                    builder.Append(str[index]);
                    break;
            }
            index++;
        }
        // The pooled token is removed from the output for every kind except Fraction.
        if (kind != FormatKind.Fraction)
        {
            builder.Replace(StringPool.Lookup(-187775500), string.Empty);
        }
        string text = builder.ToString();
        string localeText = localeBuilder.ToString();
        // The pooled text is replaced only for Germany with this exact locale code.
        if (locale == IFontProvider.Germany && localeText == StringPool.Lookup(-187775492))
        {
            text = text.Replace(StringPool.Lookup(-187775551), StringPool.Lookup(-187775536));
        }
        return new object[] { text, kind, hasQuotedText, color };
    }

    /// <summary>
    /// Only lowercase h and s count, besides ':'.
    /// </summary>
    internal static bool IsTimeFormatChar(char c)
    {
        return c == 'h' || c == 's' || c == ':';
    }

    /// <summary>
    /// Returns the text unchanged; format and color are ignored.
    /// </summary>
    public static string FormatString(string value, string format, ref global::System.Drawing.Color color)
    {
        return value;
    }

    public static string FormatDate(global::System.DateTime value, string format, ref global::System.Drawing.Color color)
    {
        // An empty format uses DateTime.ToString under the current culture.
        if (format == null || format.Length == 0)
        {
            return value.ToString();
        }
        // The three rewrites run in this order. NormalizeTimeTokens lowercases everything before
        // fixing h, H, m and M, so its output decides letter case for the .NET formatter.
        format = ValueFormatter.StripDateToken(format);
        format = ValueFormatter.NormalizeDateTokens(format);
        format = ValueFormatter.NormalizeTimeTokens(format);
        string result;
        try
        {
            // Names and separators come from the invariant culture, whatever the thread culture
            // is.
            result = value.ToString(format, global::System.Globalization.DateTimeFormatInfo.InvariantInfo);
        }
        catch
        {
            // Any exception from formatting falls back to the date's file-time value written as a
            // number.
            result = value.ToFileTime().ToString();
        }
        // Color is searched for in the formatted output, not in the format, and the matched text
        // is removed from the returned string.
        result = ValueFormatter.ExtractColor(result, ref color);
        return result;
    }

    internal static string StripDateToken(string format)
    {
        // Removes every occurrence of the pooled token, not just the first.
        format = format.Replace(StringPool.Lookup(-187747833), string.Empty);
        return format;
    }

    internal static string NormalizeDateTokens(string format)
    {
        // The three replacements run only when the format contains this token, and each works on
        // the output of the one before. The first replacement writes that same token back.
        if (format != null && format.IndexOf(StringPool.Lookup(-187803666)) >= 0)
        {
            string text = StringPool.Lookup(-187775583);
            format = global::System.Text.RegularExpressions.Regex.Replace(format, text, StringPool.Lookup(-187803666));
            text = StringPool.Lookup(-187775573);
            format = global::System.Text.RegularExpressions.Regex.Replace(format, text, StringPool.Lookup(-187794014));
            text = StringPool.Lookup(-187775555);
            format = global::System.Text.RegularExpressions.Regex.Replace(format, text, StringPool.Lookup(-187775896));
        }
        return format;
    }

    internal static string ExtractColor(string format, ref global::System.Drawing.Color color)
    {
        string text = StringPool.Lookup(-187775926);
        global::System.Text.RegularExpressions.Match match = global::System.Text.RegularExpressions.Regex.Match(format, text, global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
        if (match.Success)
        {
            string value = match.Value;
            // The matched text is rewritten with the same pattern and a pooled replacement, and
            // what remains is read as a color name. Color.FromName accepts unknown names and
            // returns a color that is not a known color.
            value = global::System.Text.RegularExpressions.Regex.Replace(value, text, StringPool.Lookup(-187775983), global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
            color = global::System.Drawing.Color.FromName(value);
            // Every match is stripped from the returned text, though only the first match sets the
            // color.
            format = global::System.Text.RegularExpressions.Regex.Replace(format, text, string.Empty, global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
        }
        return format;
    }

    internal static string StripFormatNoise(string format)
    {
        string text = StringPool.Lookup(-187775770);
        // Three patterns are applied in turn, each replaced with the same pooled text, so each
        // later pattern sees the output of the earlier ones.
        format = global::System.Text.RegularExpressions.Regex.Replace(format, text, StringPool.Lookup(-187746057), global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
        text = StringPool.Lookup(-187775768);
        format = global::System.Text.RegularExpressions.Regex.Replace(format, text, StringPool.Lookup(-187746057), global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
        text = StringPool.Lookup(-187701736);
        format = global::System.Text.RegularExpressions.Regex.Replace(format, text, StringPool.Lookup(-187746057), global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
        return format;
    }

    internal static string StripFillMarkers(string format)
    {
        // Removes every match of the pattern, ignoring case.
        format = global::System.Text.RegularExpressions.Regex.Replace(format, StringPool.Lookup(-187775758), string.Empty, global::System.Text.RegularExpressions.RegexOptions.IgnoreCase | global::System.Text.RegularExpressions.RegexOptions.Compiled);
        return format;
    }

    internal static string NormalizeTimeTokens(string format)
    {
        // Uppercase H is recorded before lowercasing, because afterwards 12-hour and 24-hour
        // letters can no longer be told apart. If any H was present, every h becomes H.
        bool hasUpperHour = format.IndexOf('H') >= 0;
        format = format.ToLower();
        format = format.Replace(StringPool.Lookup(-187775803), StringPool.Lookup(-187821554));
        if (hasUpperHour)
        {
            format = format.Replace('h', 'H');
        }
        // Every m becomes M (month in .NET formats), and the regex then turns its matches back to
        // m for minutes.
        format = format.Replace('m', 'M');
        string text = StringPool.Lookup(-187775799);
        format = global::System.Text.RegularExpressions.Regex.Replace(format, text, minuteMatch => minuteMatch.Value.Replace('M', 'm'), global::System.Text.RegularExpressions.RegexOptions.Compiled);
        // Two whole-format comparisons, made in uppercase, swap a complete format for a fixed
        // replacement.
        if (format.ToUpper() == StringPool.Lookup(-187775867))
        {
            format = StringPool.Lookup(-187775864);
        }
        if (format.ToUpper() == StringPool.Lookup(-187775121))
        {
            format = StringPool.Lookup(-187775162);
        }
        format = format.Replace(StringPool.Lookup(-187775137), string.Empty);
        return format;
    }

    internal static string FormatFraction(string format, double value)
    {
        string text = string.Empty;
        int maxDenominator;
        // Only these two formats are handled, with denominators up to 9 or 99. Any other format
        // returns empty, so the caller uses the layout instead.
        if (format == StringPool.Lookup(-187824552))
        {
            maxDenominator = 10;
        }
        else if (format == StringPool.Lookup(-187824596))
        {
            maxDenominator = 100;
        }
        else
        {
            return text;
        }
        // The whole part is truncated toward zero, so -1.25 splits into -1 and a fraction whose
        // absolute value is 0.25.
        int whole = (int)value;
        double fraction = value - whole;
        text = whole.ToString(StringPool.Lookup(-187721598));
        fraction = global::System.Math.Abs(fraction);
        // A zero fraction returns only the whole part.
        if (fraction >= double.Epsilon)
        {
            double bestError = 1.0;
            int bestDenominator = 2;
            // Tries each denominator and keeps the one where fraction times denominator lies
            // nearest a whole number; the strict comparison keeps the smallest denominator on
            // ties. For 0.75 with limit 10, denominator 2 gives error 0.5, 3 gives 0.25 and 4
            // gives 0; 8 also gives 0 but does not replace 4.
            for (int denominator = 2; denominator < maxDenominator; denominator++)
            {
                double error = fraction * denominator;
                error -= (int)error;
                if (error < 0.5)
                {
                    if (error < bestError)
                    {
                        bestError = error;
                        bestDenominator = denominator;
                    }
                }
                else
                {
                    error = 1.0 - error;
                    if (error < bestError)
                    {
                        bestError = error;
                        bestDenominator = denominator;
                    }
                }
            }
            // The numerator is rounded; a zero numerator drops the fraction, and one equal to the
            // denominator is carried into the whole part.
            int numerator = (int)(fraction * bestDenominator + 0.5);
            // For example, 2.97 with limit 10 picks denominator 2 and the numerator rounds to 2,
            // so the result is 3.
            if (numerator == 0 || numerator == bestDenominator)
            {
                if (numerator != 0)
                {
                    whole += value < 0.0 ? -1 : 1;
                }
                return whole.ToString(StringPool.Lookup(-187721598));
            }
            // A negative value whose whole part is 0 needs its own prefix, because 0 formats
            // without a sign. Other negative values carry the sign in the whole-part text.
            if (value < 0.0)
            {
                if (whole == 0)
                {
                    text = StringPool.Lookup(-187775194) + numerator.ToString() + StringPool.Lookup(-187744852) + bestDenominator.ToString();
                }
                else
                {
                    text = string.Concat(new string[]
                    {
                        text,
                        StringPool.Lookup(-187746057),
                        numerator.ToString(),
                        StringPool.Lookup(-187744852),
                        bestDenominator.ToString()
                    });
                }
            }
            else if (whole == 0)
            {
                text = StringPool.Lookup(-187746057) + numerator.ToString() + StringPool.Lookup(-187744852) + bestDenominator.ToString();
            }
            else
            {
                text = string.Concat(new string[]
                {
                    text,
                    StringPool.Lookup(-187746057),
                    numerator.ToString(),
                    StringPool.Lookup(-187744852),
                    bestDenominator.ToString()
                });
            }
        }
        return text;
    }

    internal static object ParseValue(string value)
    {
        // Order matters: boolean first, then number, then date. Text that none of them accepts
        // comes back as the same string.
        object obj = ValueFormatter.ParseBoolean(value);
        if (obj != null)
        {
            return obj;
        }
        obj = ValueFormatter.ParseNumber(value);
        if (obj != null)
        {
            return obj;
        }
        obj = ValueFormatter.ParseDateTime(value);
        if (obj != null)
        {
            return obj;
        }
        return value;
    }

    private static object ParseBoolean(string value)
    {
        int length = value.Length;
        // Only text of four or five characters is compared, ignoring case, against the two pooled
        // words.
        if (length == 4 || length == 5)
        {
            if (value.ToLower() == StringPool.Lookup(-187809282))
            {
                return true;
            }
            if (value.ToLower() == StringPool.Lookup(-187809341))
            {
                return false;
            }
        }
        return null;
    }

    internal static object ParseNumber(string strValue)
    {
        if (strValue == null || strValue == string.Empty)
        {
            return null;
        }
        object result;
        int percentIndex = strValue.IndexOf('%');
        // A percent sign counts only when it is not first and only whitespace follows it. The
        // number before it is divided by 100, so 12.5% gives 0.125.
        if (percentIndex > 0)
        {
            string text = strValue.Substring(percentIndex + 1);
            if (text.Trim() == string.Empty)
            {
                strValue = strValue.Substring(0, percentIndex);
                // If the text before the sign is not numeric, strValue has already been cut, so
                // the check below fails as well and null is returned.
                if (ValueFormatter.IsNumericText(strValue))
                {
                    try
                    {
                        result = double.Parse(strValue) / 100.0;
                        return result;
                    }
                    catch
                    {
                    }
                    return null;
                }
            }
        }
        // IsNumericText screens the text so most non-numbers avoid an exception. double.Parse
        // still uses the current culture, and any failure gives null.
        if (ValueFormatter.IsNumericText(strValue))
        {
            try
            {
                result = double.Parse(strValue);
                return result;
            }
            catch
            {
            }
        }
        return null;
    }

    internal static object ParseDateTime(string strValue)
    {
        object result = null;
        // DateTime.Parse, under the current culture, is tried only when the pooled pattern matches
        // (ignoring case); a parse failure gives null.
        if (global::System.Text.RegularExpressions.Regex.IsMatch(strValue, StringPool.Lookup(-187775191), global::System.Text.RegularExpressions.RegexOptions.IgnoreCase))
        {
            try
            {
                result = global::System.DateTime.Parse(strValue);
                return result;
            }
            catch
            {
            }
        }
        return null;
    }

    /// <summary>
    /// Checks the shape of a number before parsing: digits, at most one decimal separator (the
    /// culture's or '.'), a leading sign, one exponent and the group separator. Passing does not
    /// guarantee that double.Parse succeeds, which is why its callers catch.
    /// </summary>
    internal static bool IsNumericText(string strValue)
    {
        if (strValue == null || strValue == string.Empty)
        {
            return false;
        }
        strValue = strValue.Trim();
        if (strValue.Length == 0)
        {
            return false;
        }
        int separatorCount = 0;
        int exponentCount = 0;
        char decimalSeparator = global::System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
        for (int i = 0; i < strValue.Length; i++)
        {
            if (strValue[i] < '0' || strValue[i] > '9')
            {
                if (strValue[i] == decimalSeparator || strValue[i] == '.')
                {
                    separatorCount++;
                    // A lone separator is rejected, and so is a second separator anywhere.
                    if (separatorCount > 1 || strValue.Length == 1)
                    {
                        return false;
                    }
                }
                else
                {
                    switch (strValue[i])
                    {
                        case '+':
                        case '-':
                            // A sign is allowed only as the first character and never on its own;
                            // the sign inside an exponent is skipped by the 'E' case.
                            if (i != 0 || strValue.Length == 1)
                            {
                                return false;
                            }
                            break;
                        case 'E':
                            // Only uppercase E is accepted. It may not be first, must be followed
                            // directly by a sign, and needs at least one character after that
                            // sign. So 1E+5 passes, while 1e5 and 1E5 fail; the extra increment
                            // skips the sign.
                            if (strValue.Length == 1 || i == 0 || i > strValue.Length - 3)
                            {
                                return false;
                            }
                            if (strValue[i + 1] != '+' && strValue[i + 1] != '-')
                            {
                                return false;
                            }
                            exponentCount++;
                            if (exponentCount > 1)
                            {
                                return false;
                            }
                            i++;
                            break;
                        default:
                            // Any other character must equal the first character of the culture's
                            // group separator, wherever it appears.
                            if (strValue[i] != global::System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0])
                            {
                                return false;
                            }
                            break;
                    }
                }
            }
        }
        return true;
    }

    internal static object ConvertByFormat(string value, string format)
    {
        // The same format that FormatValue passes through as text keeps the input as a string
        // here; anything else goes through ParseValue.
        if (format == StringPool.Lookup(-187819433))
        {
            return value;
        }
        return ValueFormatter.ParseValue(value);
    }
}
