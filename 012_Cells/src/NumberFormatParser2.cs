/*
 * Turns a number-format pattern into a list of typed runs: literals, number, date and time parts,
 * colours, fractions and others. Each run carries key/value string pairs in its Properties, and
 * the pattern's Kind is classified along the way. Parse walks the pattern one character at a time.
 * Most cases use the static Find and Skip helpers to find where a token ends, then set pos to one
 * before that index so the loop increment lands on the next token. AddConditionParts appends
 * function runs tied to Index, and SetErrorCode names a built-in format from Index.
 */
using System.Collections;
using System.Drawing;

internal sealed class NumberFormatParser2
{
    internal string Name;
    internal bool IsBuiltIn;
    internal int Index;
    /// <summary>
    /// Kind starts as Unknown. Within Parse, some tokens set it outright and others only while it
    /// is still Unknown.
    /// </summary>
    internal CellFormatKind Kind;
    /// <summary>
    /// Holds pairs for the whole format rather than one run; the one-letter [H] block adds one
    /// here.
    /// </summary>
    internal ArrayList ExtraEntries;
    internal TextRunList Runs;
    internal bool HasAggregates;
    internal NumberFormatParser2()
    {
        Kind = CellFormatKind.Unknown;
        Runs = new TextRunList();
        ExtraEntries = new ArrayList();
    }
    /// <summary>
    /// This single array instance is added to many runs' Properties, so it must never be changed in
    /// place.
    /// </summary>
    internal static string[] DefaultProperties = { StringPool.Lookup(-187747897), StringPool.Lookup(-187816200) };
    /// <summary>
    /// Searches from start + 1 and returns the index of target, or chars.Length when it is absent.
    /// target must be lower case, since an upper-case ASCII letter plus 32 equals its lower-case
    /// form.
    /// </summary>
    internal static int FindCharIgnoreCase(char[] chars, char target, int start)
    {
        for (start = start + 1; start < chars.Length; start++)
        {
            char current = chars[start];
            if (current == target || current + 32 == target)
            {
                return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Same contract without case folding: returns the index of the next target after start, or
    /// chars.Length.
    /// </summary>
    internal static int FindChar(char[] chars, char target, int start)
    {
        for (start = start + 1; start < chars.Length; start++)
        {
            if (chars[start] == target)
            {
                return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Returns the first index after start whose character differs from target, or chars.Length.
    /// For "yyyy" with start 0 it returns 4, so the run width is the result minus start.
    /// </summary>
    internal static int SkipChar(char[] chars, char target, int start)
    {
        for (start = start + 1; start < chars.Length; start++)
        {
            if (chars[start] != target)
            {
                return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Case-folding form of SkipChar for the date and time letters; like FindCharIgnoreCase, it
    /// expects a lower-case target.
    /// </summary>
    internal static int SkipCharIgnoreCase(char[] chars, char target, int start)
    {
        for (start = start + 1; start < chars.Length; start++)
        {
            char current = chars[start];
            if (current != target && current + 32 != target)
            {
                return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Walks an integer placeholder run from start: '#' adds to totalDigits, '0' adds to both
    /// counts, and ',' only sets hasComma. It stops on '.', setting hasDecimalPoint and returning
    /// that index so the '.' case runs next, or on any other character. For "#,##0.00" it returns 5
    /// with requiredDigits 1, totalDigits 4 and hasComma true.
    /// </summary>
    internal static int ParseDecimalPlaces(char[] chars, int start, ref bool hasComma, ref bool hasDecimalPoint, ref int requiredDigits, ref int totalDigits)
    {
        for (; start < chars.Length; start++)
        {
            char current = chars[start];
            switch (current)
            {
                case '#':
                    totalDigits++;
                    break;
                case '0':
                    requiredDigits++;
                    totalDigits++;
                    break;
                case ',':
                    hasComma = true;
                    break;
                case '.':
                    hasDecimalPoint = true;
                    return start;
                default:
                    return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Counts decimal placeholders. Any '0' clears allOptional, so it stays true only when every
    /// placeholder is '#' or there are none.
    /// </summary>
    internal static int ParseDigitPlaceholders(char[] chars, int start, ref int digitCount, ref bool allOptional)
    {
        for (; start < chars.Length; start++)
        {
            char current = chars[start];
            switch (current)
            {
                case '#':
                    digitCount++;
                    break;
                case '0':
                    digitCount++;
                    allOptional = false;
                    break;
                default:
                    return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Counts exponent digits and passes over '+' and '-' without counting them. For "E+00",
    /// starting after the E, digitCount ends at 2.
    /// </summary>
    internal static int ParseSignFlags(char[] chars, int start, ref int digitCount)
    {
        for (; start < chars.Length; start++)
        {
            char current = chars[start];
            switch (current)
            {
                case '#':
                case '0':
                    digitCount++;
                    break;
                case '+':
                case '-':
                    break;
                default:
                    return start;
            }
        }
        return start;
    }
    /// <summary>
    /// Only Runs, Name and Index are reset; Kind and ExtraEntries keep their earlier values.
    /// Between characters, run is the most recently appended run, or null before the first. Later
    /// tokens such as 'E', '.', '_' and plain characters may extend that run or change its kind.
    /// </summary>
    internal void Parse(string name, int index, string pattern)
    {
        Runs = new TextRunList();
        Name = name;
        Index = index;
        WorksheetSnapshot run;
        int pos, end;
        char[] chars = pattern.ToCharArray();
        run = null;
        end = -1;
        int i;
        string[] entry;
        int requiredDigits, totalDigits;
        int decimalDigits = 0; requiredDigits = 0; totalDigits = 0;
        bool hasComma = false;
        bool allOptional = false;
        for (pos = 0; pos < chars.Length; pos++)
        {
            char ch = chars[pos];
            string lowered;
            switch (ch)
            {
                // A '*' is dropped by itself; the character after it is handled normally on the
                // next pass.
                case '*':
                    continue;
                case '"':
                    // Quoted text becomes one literal run, and pos jumps to the closing quote.
                    // Without a closing quote, the rest of the pattern is taken.
                    end = FindChar(chars, ch, pos);
                    run = new WorksheetSnapshot(Document3.Literal, pattern.Substring(pos + 1, end - pos - 1));
                    run = Runs.AppendRun(run);
                    pos = end;
                    continue;
                case '$':
                case '€':
                case '￡':
                case '￥':
                    // Currency symbols always set Kind to Currency, even over a Kind found
                    // earlier.
                    run = new WorksheetSnapshot(Document3.Currency, ch.ToString());
                    run = Runs.AppendRun(run);
                    Kind = CellFormatKind.Currency;
                    continue;
                case '?':
                    // A fraction needs a '/' somewhere after the '?', or the '?' is ignored. The
                    // numerator width is the distance to the '/', and the denominator width is the
                    // run of '?' after it. For "??/??" both widths are 2, and pos ends on the last
                    // '?'.
                    end = FindChar(chars, '/', pos);
                    if (end >= chars.Length)
                    {
                        continue;
                    }
                    Kind = CellFormatKind.Number;
                    run = new WorksheetSnapshot(Document3.Fraction, null);
                    string[] numeratorEntry = new string[] { StringPool.Lookup(-187953830), FormatConverter.FormatInt(end - pos) };
                    run.Properties.Add(numeratorEntry);
                    pos = end;
                    end = SkipChar(chars, '?', end);
                    string[] denominatorEntry = new string[] { StringPool.Lookup(-187953857), FormatConverter.FormatInt(end - pos - 1) };
                    run.Properties.Add(denominatorEntry);
                    run = Runs.AppendRun(run);
                    pos = end - 1;
                    continue;
                case '%':
                    Kind = CellFormatKind.Percentage;
                    run = new WorksheetSnapshot(Document3.Literal, StringPool.Lookup(-187807336));
                    run = Runs.AppendRun(run);
                    continue;
                case '[':
                    // Bracketed text is consumed up to ']' whatever it holds; only the forms below
                    // add anything.
                    end = FindChar(chars, ']', pos);
                    string content = pattern.Substring(pos + 1, end - pos - 1);
                    // A one-letter H block adds an hours run and one format-wide entry.
                    if (content.Length == 1)
                    {
                        if (content[0] == 'H' || content[0] == 'h')
                        {
                            string[] hoursEntry = new string[] { StringPool.Lookup(-187953902), StringPool.Lookup(-187809341) };
                            ExtraEntries.Add(hoursEntry);
                            run = new WorksheetSnapshot(Document3.Hours, null);
                            run = Runs.AppendRun(run);
                            pos = end;
                            continue;
                        }
                    }
                    // Blocks starting with '$' are skipped. Other blocks are lowercased and
                    // compared with ten pooled names. On a match, Color.FromName on the original
                    // text gives the colour, which is stored as an RGBA hex string when it is not
                    // empty.
                    if (content[0] != '$')
                    {
                        lowered = content.ToLower();
                        if (lowered == StringPool.Lookup(-187774661)
                            || lowered == StringPool.Lookup(-187953668)
                            || lowered == StringPool.Lookup(-187774707)
                            || lowered == StringPool.Lookup(-187953728)
                            || lowered == StringPool.Lookup(-187953705)
                            || lowered == StringPool.Lookup(-187953702)
                            || lowered == StringPool.Lookup(-187953751)
                            || lowered == StringPool.Lookup(-187774703)
                            || lowered == StringPool.Lookup(-187953732)
                            || lowered == StringPool.Lookup(-187953791))
                        {
                            Color color = Color.FromName(content);
                            if (!color.IsEmpty)
                            {
                                run = new WorksheetSnapshot(Document3.Color, null);
                                string[] colorEntry = new string[] { StringPool.Lookup(-187747500), FormatConverter.ToRgbaHexString(color) };
                                run.Properties.Add(colorEntry);
                                run = Runs.AppendRun(run);
                            }
                        }
                    }
                    pos = end;
                    continue;
                case 'Y':
                case 'y':
                    // A year run of more than two letters gets the shared default entry; "yy" gets
                    // none.
                    end = SkipCharIgnoreCase(chars, 'y', pos);
                    Kind = CellFormatKind.Date;
                    run = new WorksheetSnapshot(Document3.Year, null);
                    if (end - pos > 2)
                    {
                        run.Properties.Add(DefaultProperties);
                    }
                    run = Runs.AppendRun(run);
                    pos = end - 1;
                    continue;
                case 'M':
                case 'm':
                    end = SkipCharIgnoreCase(chars, 'm', pos);
                    // An 'm' run means minutes when a ':' directly follows or precedes it, or when
                    // Kind is already Time. In "h:mm" the 'h' sets Time and the ':' before the run
                    // picks minutes. Otherwise the run is a month and forces Kind to Date.
                    if ((end < chars.Length && chars[end] == ':') || (pos != 0 && chars[pos - 1] == ':') || Kind == CellFormatKind.Time)
                    {
                        if (Kind == CellFormatKind.Unknown)
                        {
                            Kind = CellFormatKind.Time;
                        }
                        run = new WorksheetSnapshot(Document3.Minutes, null);
                        if (end - pos >= 2)
                        {
                            run.Properties.Add(DefaultProperties);
                        }
                        run = Runs.AppendRun(run);
                    }
                    else
                    {
                        Kind = CellFormatKind.Date;
                        run = new WorksheetSnapshot(Document3.Month, null);
                        // Month width decides the entries. Width 1 gets none and width 2 the
                        // shared default. Widths 3 and 5 get one pooled pair, and 4 or more than 5
                        // get that same pair plus the default.
                        switch (end - pos)
                        {
                            case 2:
                                run.Properties.Add(DefaultProperties);
                                break;
                            case 3:
                                string[] shortMonthEntry = { StringPool.Lookup(-187953782), StringPool.Lookup(-187809282) };
                                run.Properties.Add(shortMonthEntry);
                                break;
                            case 5:
                                string[] letterMonthEntry = { StringPool.Lookup(-187953782), StringPool.Lookup(-187809282) };
                                run.Properties.Add(letterMonthEntry);
                                break;
                            case 1:
                                break;
                            default:
                                string[] longMonthEntry = { StringPool.Lookup(-187953782), StringPool.Lookup(-187809282) };
                                run.Properties.Add(longMonthEntry);
                                run.Properties.Add(DefaultProperties);
                                break;
                        }
                        run = Runs.AppendRun(run);
                    }
                    pos = end - 1;
                    continue;
                case 'D':
                case 'd':
                    end = SkipCharIgnoreCase(chars, 'd', pos);
                    Kind = CellFormatKind.Date;
                    // Three or four 'd' characters give a weekday run, four being the long form.
                    // Any other width is a day of the month.
                    if (end - pos == 3 || end - pos == 4)
                    {
                        run = new WorksheetSnapshot(Document3.DayOfWeek, null);
                    }
                    else
                    {
                        run = new WorksheetSnapshot(Document3.Day, null);
                    }
                    // The shared default entry goes on every width of two or more except three, so
                    // "dd" and "dddd" get it and "d" and "ddd" do not.
                    if (end - pos >= 2 && end - pos != 3)
                    {
                        run.Properties.Add(DefaultProperties);
                    }
                    run = Runs.AppendRun(run);
                    pos = end - 1;
                    continue;
                case 'H':
                case 'h':
                    end = SkipCharIgnoreCase(chars, 'h', pos);
                    run = new WorksheetSnapshot(Document3.Hours, null);
                    // Hours, minutes and seconds set Time only while Kind is Unknown, so a pattern
                    // already marked Date stays Date.
                    if (Kind == CellFormatKind.Unknown)
                    {
                        Kind = CellFormatKind.Time;
                    }
                    if (end - pos >= 2)
                    {
                        run.Properties.Add(DefaultProperties);
                    }
                    run = Runs.AppendRun(run);
                    pos = end - 1;
                    continue;
                case 'S':
                case 's':
                    end = SkipCharIgnoreCase(chars, 's', pos);
                    run = new WorksheetSnapshot(Document3.Seconds, null);
                    if (Kind == CellFormatKind.Unknown)
                    {
                        Kind = CellFormatKind.Time;
                    }
                    if (end - pos >= 2)
                    {
                        run.Properties.Add(DefaultProperties);
                    }
                    // A '.' right after the seconds adds a fraction entry counting the '0's that
                    // follow. For "ss.00", end is 5 and pos is 2, giving 5 - 2 - 1 = 2.
                    pos = end;
                    if (end != chars.Length && chars[end] == '.')
                    {
                        end = SkipChar(chars, '0', pos);
                        string[] fractionEntry = new string[] { StringPool.Lookup(-187953768), FormatConverter.FormatInt(end - pos - 1) };
                        run.Properties.Add(fractionEntry);
                    }
                    run = Runs.AppendRun(run);
                    pos = end - 1;
                    continue;
                case 'A':
                case 'a':
                    // An 'a' followed by 'm' becomes one AmPm run. pos then moves on by 4, so with
                    // the loop increment five characters are consumed without checking the last
                    // three. A lone 'a' is a literal.
                    if (pos != chars.Length - 1)
                    {
                        if (chars[pos + 1] == 'M' || chars[pos + 1] == 'm')
                        {
                            run = new WorksheetSnapshot(Document3.AmPm, null);
                            run = Runs.AppendRun(run);
                            pos = pos + 4;
                            continue;
                        }
                    }
                    run = new WorksheetSnapshot(Document3.Literal, ch.ToString());
                    run = Runs.AppendRun(run);
                    continue;
                case 'E':
                case 'e':
                    // An 'e' with no earlier run, or after a literal run, is plain text. Otherwise
                    // it turns the previous run into scientific notation.
                    if (run == null || run.Kind == Document3.Literal)
                    {
                        run = new WorksheetSnapshot(Document3.Literal, ch.ToString());
                        run = Runs.AppendRun(run);
                        end = pos + 1;
                    }
                    else
                    {
                        run.Kind = Document3.Scientific;
                        int exponentDigits = 0;
                        end = ParseSignFlags(chars, pos + 1, ref exponentDigits);
                        string[] exponentEntry = new string[] { StringPool.Lookup(-187954057), FormatConverter.FormatInt(exponentDigits) };
                        run.Properties.Add(exponentEntry);
                    }
                    // After the exponent is attached, the run's integer-digit entry is replaced by
                    // the total placeholder count when some placeholders were '#'. For "##0.0E+0",
                    // the number run first records 1 required digit and the 'E' adds an exponent
                    // width of 1. The entry is then rewritten from 1 to 3.
                    if (totalDigits != requiredDigits)
                    {
                        for (i = 0; i < run.Properties.Count; i++)
                        {
                            if (((string[])run.Properties[i])[0] == StringPool.Lookup(-187954533))
                            {
                                run.Properties.RemoveAt(i);
                                string[] integerEntry = { StringPool.Lookup(-187954533), FormatConverter.FormatInt(totalDigits) };
                                run.Properties.Add(integerEntry);
                                break;
                            }
                        }
                    }
                    // A pattern whose first character is 'E' ends parsing here, and the whole
                    // pattern is appended as a further literal run.
                    if (pos == 0)
                    {
                        run = new WorksheetSnapshot(Document3.Literal, pattern);
                        run = Runs.AppendRun(run);
                        return;
                    }
                    pos = end - 1;
                    continue;
                case '@':
                    // '@' sets Text only when nothing has set Kind yet.
                    if (Kind == CellFormatKind.Unknown)
                    {
                        Kind = CellFormatKind.Text;
                    }
                    run = new WorksheetSnapshot(Document3.Text, null);
                    run = Runs.AppendRun(run);
                    continue;
                case '#':
                case '0':
                    {
                        bool hasDecimalPoint = false;
                        if (Kind == CellFormatKind.Unknown)
                        {
                            Kind = CellFormatKind.Number;
                        }
                        // The counters are reset for each placeholder run and stay set for a later
                        // 'E', which reads them.
                        hasComma = false; requiredDigits = 0; totalDigits = 0;
                        end = ParseDecimalPlaces(chars, pos, ref hasComma, ref hasDecimalPoint, ref requiredDigits, ref totalDigits);
                        run = new WorksheetSnapshot(Document3.Number, null);
                        run = Runs.AppendRun(run);
                        entry = new string[] { StringPool.Lookup(-187954533), FormatConverter.FormatInt(requiredDigits) };
                        run.Properties.Add(entry);
                        if (hasComma)
                        {
                            entry = new string[] { StringPool.Lookup(-187954103), StringPool.Lookup(-187809282) };
                            run.Properties.Add(entry);
                        }
                        // Without a decimal point, an entry with a fixed pooled value is put
                        // first. It uses the same key as the digit count from the '.' case.
                        if (!hasDecimalPoint)
                        {
                            entry = new string[] { StringPool.Lookup(-187953768), StringPool.Lookup(-187721598) };
                            run.Properties.Insert(0, entry);
                        }
                        pos = end - 1;
                        continue;
                    }
                case '.':
                    if (Kind == CellFormatKind.Unknown)
                    {
                        Kind = CellFormatKind.Number;
                    }
                    // Inside a date or time pattern a '.' is only a literal; elsewhere it starts
                    // the decimal part.
                    if (Kind == CellFormatKind.Date || Kind == CellFormatKind.Time)
                    {
                        run = new WorksheetSnapshot(Document3.Literal, StringPool.Lookup(-187749589));
                        run = Runs.AppendRun(run);
                        continue;
                    }
                    decimalDigits = 0;
                    allOptional = true;
                    end = ParseDigitPlaceholders(chars, pos + 1, ref decimalDigits, ref allOptional);
                    // With no earlier run, a number run is created first with a fixed pooled
                    // integer entry. Otherwise the decimal entries go onto the current run,
                    // whatever its kind.
                    if (run == null)
                    {
                        run = new WorksheetSnapshot(Document3.Number, null);
                        run = Runs.AppendRun(run);
                        run.Properties.Add(new string[] { StringPool.Lookup(-187954533), StringPool.Lookup(-187721598) });
                    }
                    run.Properties.Add(new string[] { StringPool.Lookup(-187953768), FormatConverter.FormatInt(decimalDigits) });
                    // An entry with an empty value marks decimals made only of '#'.
                    if (allOptional)
                    {
                        run.Properties.Add(new string[] { StringPool.Lookup(-187954082), string.Empty });
                    }
                    pos = end - 1;
                    continue;
                case '_':
                    // '_' also consumes the next character and adds one fixed pooled text in its
                    // place. That text joins the current run when it is a literal.
                    pos++;
                    if (run != null && run.Kind == Document3.Literal)
                    {
                        run.Text = run.Text + StringPool.Lookup(-187746057);
                    }
                    else
                    {
                        run = new WorksheetSnapshot(Document3.Literal, StringPool.Lookup(-187746057));
                        run = Runs.AppendRun(run);
                    }
                    continue;
                case '\\':
                    // The escaped character always starts a new literal run, while plain
                    // characters join the current one. A trailing backslash is dropped.
                    pos++;
                    if (pos >= pattern.Length)
                    {
                        continue;
                    }
                    char escaped = pattern[pos];
                    run = new WorksheetSnapshot(Document3.Literal, escaped.ToString() ?? string.Empty);
                    run = Runs.AppendRun(run);
                    continue;
            }
            if (run != null && run.Kind == Document3.Literal)
            {
                run.Text = run.Text + ch;
            }
            else
            {
                run = new WorksheetSnapshot(Document3.Literal, ch.ToString());
                run = Runs.AppendRun(run);
            }
        }
    }
    /// <summary>
    /// Marks the format as built-in and names it with a pooled prefix plus the index. The same
    /// prefix starts the data references built by AddConditionParts.
    /// </summary>
    internal void SetErrorCode(int index)
    {
        IsBuiltIn = true;
        Index = index;
        Name = StringPool.Lookup(-187809244) + index.ToString();
    }
    /// <summary>
    /// Appends function runs whose data entry is the pooled prefix, Index, a pooled separator and a
    /// column number. Kind 2 adds one run for column 0, kind 3 adds runs for columns 0 and 1, and
    /// kind 4 adds a third for column 2. Any other kind adds no run, but HasAggregates is still set
    /// to true.
    /// </summary>
    internal void AddConditionParts(int kind)
    {
        int column;
        HasAggregates = true;
        WorksheetSnapshot run = null;
        string functionKey = StringPool.Lookup(-187954128);
        string dataKey = StringPool.Lookup(-187954176);
        if (kind == 2)
        {
            run = new WorksheetSnapshot(Document3.Function, null);
            run.Properties.Add(new string[] { functionKey, StringPool.Lookup(-187954151) });
            column = 0;
            run.Properties.Add(new string[] { dataKey, StringPool.Lookup(-187809244) + Index.ToString() + StringPool.Lookup(-187833916) + column.ToString() });
            run = Runs.AppendRun(run);
            return;
        }
        if (kind != 3 && kind != 4)
        {
            return;
        }
        run = new WorksheetSnapshot(Document3.Function, null);
        run.Properties.Add(new string[] { functionKey, StringPool.Lookup(-187953944) });
        column = 0;
        run.Properties.Add(new string[] { dataKey, StringPool.Lookup(-187809244) + Index.ToString() + StringPool.Lookup(-187833916) + column.ToString() });
        run = Runs.AppendRun(run);
        run = new WorksheetSnapshot(Document3.Function, null);
        run.Properties.Add(new string[] { functionKey, StringPool.Lookup(-187953928) });
        column = 1;
        run.Properties.Add(new string[] { dataKey, StringPool.Lookup(-187809244) + Index.ToString() + StringPool.Lookup(-187833916) + column.ToString() });
        run = Runs.AppendRun(run);
        if (kind == 4)
        {
            run = new WorksheetSnapshot(Document3.Function, null);
            run.Properties.Add(new string[] { functionKey, StringPool.Lookup(-187953976) });
            column = 2;
            run.Properties.Add(new string[] { dataKey, StringPool.Lookup(-187809244) + Index.ToString() + StringPool.Lookup(-187833916) + column.ToString() });
            run = Runs.AppendRun(run);
        }
    }
    internal string GetDefaultText()
    {
        return null;
    }
}
