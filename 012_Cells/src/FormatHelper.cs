/*
 * Helpers for format text and fixed-width date output. ResolveCodeName maps three-character codes
 * to pooled strings. NormalizeNumberPattern rewrites a pattern's decimal, group and date
 * separators between a Condition's culture and the fixed '.', ',' and '/' set. It walks the
 * pattern once, passing date tokens to a TokenMatcher chosen by the Condition's lcid and other
 * runs to CharScanner, and uses MatchLocaleSuffix and MatchTimeSeparator to step over whole
 * keywords. AppendIsoDateTime and AppendCompactDateTime both build on AppendPadded, which
 * zero-pads integers inside a StringBuilder.
 */
using System;
using System.Globalization;
using System.Text;

internal sealed class FormatHelper
{
    /// <summary>
    /// Switches on the first character to narrow the choice, then compares the whole code with
    /// ordinal, case-sensitive equality. A null code, any length other than three, or a code that
    /// matches nothing all return the same fallback string, so a lowercase code also gets the
    /// fallback.
    /// </summary>
    internal static string ResolveCodeName (string a)
    {
        if (a == null)
        {
            return StringPool.Lookup (-187745926);
        }
        if (a.Length == 3)
        {
            switch (a [0])
            {
                case 'C':
                    if (a == StringPool.Lookup (-187801289))
                    {
                        return StringPool.Lookup (-187801507);
                    }
                    if (a == StringPool.Lookup (-187801287))
                    {
                        return StringPool.Lookup (-187801571);
                    }
                    break;
                case 'G':
                    if (a == StringPool.Lookup (-187801341))
                    {
                        return StringPool.Lookup (-187801564);
                    }
                    break;
                case 'E':
                    if (a == StringPool.Lookup (-187801323))
                    {
                        return StringPool.Lookup (-187801559);
                    }
                    break;
                case 'U':
                    if (a == StringPool.Lookup (-187801313))
                    {
                        return StringPool.Lookup (-187801552);
                    }
                    break;
                case 'A':
                    if (a == StringPool.Lookup (-187801119))
                    {
                        return StringPool.Lookup (-187801593);
                    }
                    break;
                case 'B':
                    if (a == StringPool.Lookup (-187801109))
                    {
                        return StringPool.Lookup (-187801591);
                    }
                    break;
                case 'H':
                    if (a == StringPool.Lookup (-187801091))
                    {
                        return StringPool.Lookup (-187801369);
                    }
                    break;
                case 'I':
                    if (a == StringPool.Lookup (-187801145))
                    {
                        return StringPool.Lookup (-187801367);
                    }
                    if (a == StringPool.Lookup (-187801143))
                    {
                        return StringPool.Lookup (-187801360);
                    }
                    break;
                case 'J':
                    if (a == StringPool.Lookup (-187801133))
                    {
                        return StringPool.Lookup (-187801349);
                    }
                    break;
                case 'K':
                    if (a == StringPool.Lookup (-187801179))
                    {
                        return StringPool.Lookup (-187801394);
                    }
                    break;
                case 'M':
                    if (a == StringPool.Lookup (-187801169))
                    {
                        return StringPool.Lookup (-187801391);
                    }
                    break;
                case 'N':
                    if (a == StringPool.Lookup (-187801167))
                    {
                        return StringPool.Lookup (-187801436);
                    }
                    break;
                case 'P':
                    if (a == StringPool.Lookup (-187801157))
                    {
                        return StringPool.Lookup (-187801426);
                    }
                    break;
                case 'T':
                    if (a == StringPool.Lookup (-187801203))
                    {
                        return StringPool.Lookup (-187801421);
                    }
                    if (a == StringPool.Lookup (-187801193))
                    {
                        return StringPool.Lookup (-187801414);
                    }
                    break;
                case 'V':
                    if (a == StringPool.Lookup (-187801191))
                    {
                        return StringPool.Lookup (-187801463);
                    }
                    break;
                case 'X':
                    if (a == StringPool.Lookup (-187801501))
                    {
                        return StringPool.Lookup (-187801456);
                    }
                    if (a == StringPool.Lookup (-187801483))
                    {
                        return StringPool.Lookup (-187800731);
                    }
                    if (a == StringPool.Lookup (-187801473))
                    {
                        return StringPool.Lookup (-187800721);
                    }
                    if (a == StringPool.Lookup (-187801535))
                    {
                        return StringPool.Lookup (-187800706);
                    }
                    if (a == StringPool.Lookup (-187801525))
                    {
                        return StringPool.Lookup (-187800765);
                    }
                    break;
            }
        }
        return StringPool.Lookup (-187745926);
    }

    internal static string FormatUtcTimestamp (DateTime a)
    {
        // ToUniversalTime leaves a Utc-kind value unchanged and treats an Unspecified-kind value
        // as local. The invariant culture keeps the output independent of the thread culture.
        return a.ToUniversalTime ().ToString (StringPool.Lookup (-187800757), CultureInfo.InvariantCulture);
    }

    public static FormatMatch FindSubstitutionTable
        (
    string a,
    Condition b)
    {
        // The NumberParser lookup takes priority: when GetProperty finds the key, GetState is
        // returned and the substitution table is never consulted.
        NumberParser c = b.bryu ();
        if (c.GetProperty (a) != null)
        {
            return c.GetState ();
        }

        SubstitutionTable d = b.bryv ();
        if (d.aahe (a) != null)
        {
            StyleRecord it = d.aahg ();
            // A style record found in the table is returned only if it lies within the date system
            // from b.bryo(); otherwise the method falls through to null.
            if (it.IsWithinDateSystem (b.bryo ()))
            {
                return it;
            }
        }

        return null;
    }

    /// <summary>
    /// Delegates to the Condition's bryl overloads: the name form passes false as a third argument,
    /// while the index form in the next method passes only the index and the value.
    /// </summary>
    public static MarkedText BuildNamedValue (object a, string b, Condition e)
    {
        return e.bryl (b, a, false);
    }

    public static MarkedText BuildIndexedValue (object a, int b, Condition e)
    {
        return e.bryl (b, a);
    }

    /// <summary>
    /// Rewrites the separators in one left-to-right pass. With datePattern true, the culture's
    /// separators become '.', ',' and '/'; with false, the direction is reversed. Edits go into
    /// chars in place until a helper starts writing into buffer; from then on, num marks how much
    /// of chars has been flushed. Returns the original string instance when nothing changed.
    /// </summary>
    public static string NormalizeNumberPattern (
        string pattern,
        Condition fvp,
        bool datePattern)
    {
        DateTimeFormatParser fid = fvp.brys ();
        // True when the culture's separators differ from the standard ones; only then are decimal,
        // group and date separators rewritten.
        bool localSeparators = !fid.HasStandardSeparators ();
        char[] chars;
        short lcid = fvp.bryq ();
        TokenMatcher awb = null;
        bool dateFmt;
        // The listed lcid values pick a TokenMatcher and set dateFmt. Every other value leaves awb
        // null, so the code below may reach awb only when dateFmt is true.
        switch (lcid)
        {
            case 4:
            case 17:
            case 1028:
            case 1041:
            case 2052:
            case 3076:
            case 4100:
            case 5124:
            case 31748:
                dateFmt = true;
                awb = new EscapeHandler ();
                break;
            case 7:
            case 1031:
            case 2055:
            case 3079:
            case 4103:
            case 5127:
                dateFmt = true;
                awb = new MonthFormatter ();
                break;
            case 6:
            case 1030:
                dateFmt = true;
                awb = new EscapeRules ();
                break;
            case 10:
            case 3082:
                dateFmt = true;
                awb = new HourFormatter ();
                break;
            case 12:
            case 1036:
            case 2060:
            case 4108:
                dateFmt = true;
                awb = new MinuteFormatter ();
                break;
            case 14:
            case 1038:
                dateFmt = true;
                awb = new DatePatternConverter ();
                break;
            case 16:
            case 1040:
            case 2064:
                dateFmt = true;
                awb = new PeriodFormatter ();
                break;
            case 25:
            case 35:
            case 1049:
            case 1059:
            case 1092:
                dateFmt = true;
                awb = new DateTokenFormatter ();
                break;
            default:
                dateFmt = false;
                break;
        }
        // Nothing to rewrite, so the same instance is returned.
        if (!localSeparators && !dateFmt)
        {
            return pattern;
        }

        char decimalSeparator, thousandSeparator, dateSeparator;
        char defaultDecimalSeparator;
        char defaultThousandSeparator;
        char defaultDateSeparator;

        // The two sets swap with datePattern: each plain Separator variable is what gets searched
        // for, and each default one is what it becomes.
        if (datePattern)
        {
            decimalSeparator = fid.DecimalSeparator ();
            thousandSeparator = fid.GroupSeparator ();
            dateSeparator = fid.DateSeparator ();
            defaultDecimalSeparator = '.';
            defaultThousandSeparator = ',';
            defaultDateSeparator = '/';
        }
        else
        {
            decimalSeparator = '.';
            thousandSeparator = ',';
            dateSeparator = '/';
            defaultDecimalSeparator = fid.DecimalSeparator ();
            defaultThousandSeparator = fid.GroupSeparator ();
            defaultDateSeparator = fid.DateSeparator ();
        }

        chars = pattern.ToCharArray ();
        // Receives output only once a helper starts flushing; it is presized to twice the pattern
        // length.
        StringBuilder buffer = new StringBuilder (chars.Length << 1);
        ConverterState mfi = new ConverterState ();
        bool fraction = false;
        bool escapeSymbolFound = false;
        bool dateTimePattern = false;
        // This is an index into the final output, not into chars. Below buffer.Length it points
        // into buffer; otherwise it points into the unflushed part of chars at num + fractionPos -
        // buffer.Length. A value of -1 means no decimal separator has been converted in the
        // current section.
        int fractionPos = -1;
        // i is the read position and num the count of chars already flushed. A helper signals a
        // flush by returning -(next index) - 1; for example, -8 resumes reading at 7 and sets num
        // to 7.
        int i = 0, num = 0;
        bool modified = false;
        while (i < chars.Length)
        {
            char ch = chars [i];
            if (localSeparators)
            {
                switch (ch)
                {
                    // A ';' starts a new section, so per-section state is reset. When
                    // escapeSymbolFound is clear, the separator converted at fractionPos is
                    // written back as decimalSeparator; when it is set, only the flag is cleared.
                    case ';':
                        if (escapeSymbolFound)
                        {
                            escapeSymbolFound = false;
                        }
                        else
                        {
                            if ((fractionPos > -1))
                            {
                                if ((fractionPos < buffer.Length))
                                {
                                    buffer [fractionPos] = decimalSeparator;
                                }
                                else
                                {
                                    chars [num + fractionPos - buffer.Length] = decimalSeparator;
                                }
                            }
                        }

                        fraction = false;
                        dateTimePattern = false;
                        fractionPos = -1;
                        i++;
                        continue;
                    // The first digit placeholder of a run sets escapeSymbolFound, while later
                    // ones, and any that follow a fraction or date token, are skipped. If a
                    // non-default decimal separator directly precedes it, that separator is
                    // converted and its output position is recorded.
                    case '0':
                    case '#':
                        if (fraction || escapeSymbolFound)
                        {
                            i++;
                            continue;
                        }
                        escapeSymbolFound = true;
                        if ((0 == i) || (decimalSeparator == defaultDecimalSeparator) || (chars [i - 1] != decimalSeparator))
                        {
                            i++;
                            continue;
                        }
                        // num < i means chars[i-1] is still unflushed; otherwise it already sits
                        // at the end of buffer and is edited there.
                        if (num < i)
                        {
                            fractionPos = buffer.Length + i - num - 1;
                            chars [i - 1] = defaultDecimalSeparator;
                        }
                        else
                        {
                            fractionPos = buffer.Length - 1;
                            buffer [fractionPos] = defaultDecimalSeparator;
                        }
                        modified = true;
                        i++;
                        continue;
                    // Date and time letters mark the section as date/time, so later date
                    // separators get rewritten. With a TokenMatcher, the matcher consumes the
                    // whole token; if mfi.aefq equals 0x30 afterwards, the section flags are left
                    // as they were.
                    case 'Y':
                    case 'y':
                    case 'M':
                    case 'm':
                    case 'D':
                    case 'd':
                    case 'H':
                    case 'h':
                    case 'S':
                    case 's':
                        if (!dateFmt)
                        {
                            fraction = true;
                            escapeSymbolFound = false;
                            dateTimePattern = true;
                            i++;
                        }
                        else
                        {
                            mfi.aefr ();
                            if (datePattern)
                            {
                                i = awb.ConsumeText (chars, i, chars.Length, num, buffer, mfi);
                            }
                            else
                            {
                                i = awb.ConsumeEscaped (chars, i, chars.Length, num, buffer, mfi);
                            }
                            if (i < 0)
                            {
                                i = -i - 1;
                                num = i;
                            }

                            if ((mfi.aefq == 0x30))
                            {
                                continue;
                            }
                            fraction = true;
                            escapeSymbolFound = false;
                            dateTimePattern = true;
                        }
                        continue;
                    case 'G':
                    case 'g':
                        // A 'General' keyword, or the lcid-specific form that MatchLocaleSuffix
                        // recognises, is skipped whole so its letters are never read as date
                        // tokens.
                        int elen = MatchLocaleSuffix (chars, i, chars.Length, lcid);
                        if (elen > 0)
                        {
                            i += elen;
                            continue;
                        }
                        if (dateFmt)
                        {
                            mfi.aefr ();
                            if (datePattern)
                            {
                                i = awb.ConsumeText (chars, i, chars.Length, num, buffer, mfi);
                            }
                            else
                            {
                                i = awb.ConsumeEscaped (chars, i, chars.Length, num, buffer, mfi);
                            }
                            if (i < 0)
                            {
                                i = -i - 1;
                                num = i;
                            }

                            if (((mfi.aefq) == 0x30))
                            {
                                continue;
                            }
                            fraction = true;
                            escapeSymbolFound = false;
                            dateTimePattern = true;
                        }
                        else
                        {
                            fraction = true;
                            escapeSymbolFound = false;
                            dateTimePattern = true;
                            i++;
                        }
                        continue;
                    case 'A':
                    case 'a':
                        // An AM/PM or A/P marker is skipped whole and marks the section as
                        // date/time; any other 'A' falls through to the common handling below the
                        // switch.
                        int amlen = MatchTimeSeparator (chars, i, chars.Length);
                        if ((amlen >= 1))
                        {
                            i += amlen;
                            fraction = true;
                            escapeSymbolFound = false;
                            dateTimePattern = true;
                            continue;
                        }
                        break;
                    default:
                        // Inside a date/time section only the date separator is rewritten; any
                        // other character breaks out to the scanner or matcher.
                        if (dateTimePattern)
                        {
                            if (ch != dateSeparator)
                            {
                                break;
                            }
                            if ((defaultDateSeparator != dateSeparator))
                            {
                                chars [i] = defaultDateSeparator;
                                modified = true;
                            }
                            i++;
                            continue;
                        }
                        if (escapeSymbolFound)
                        {
                            // After a digit placeholder, the first decimal separator, or an
                            // awb.IsStartChar character, is converted and recorded; a second one
                            // only sets fraction. Example with ',' as the culture decimal and
                            // datePattern true: in "0,00" the '0' at 0 sets the flag, then the ','
                            // at 1 gets fractionPos 1 and becomes '.', giving "0.00".
                            if (ch == decimalSeparator || (dateFmt && awb.IsStartChar (ch)))
                            {
                                if ((fractionPos > -1))
                                {
                                    fraction = true;
                                    escapeSymbolFound = false;
                                    i++;
                                    continue;
                                }
                                if ((decimalSeparator == defaultDecimalSeparator))
                                {
                                    i++;
                                    continue;
                                }
                                if (num <= i)
                                {
                                    fractionPos = buffer.Length + i - num;
                                    chars [i] = defaultDecimalSeparator;
                                }
                                else
                                {
                                    fractionPos = buffer.Length - 1;
                                    buffer [fractionPos] = defaultDecimalSeparator;
                                }
                                modified = true;
                                i++;
                                continue;
                            }
                            // After a digit placeholder, group separators and awb.IsEndChar
                            // characters are replaced in place by the target group separator.
                            if ((ch == thousandSeparator || dateFmt && awb.IsEndChar (ch)))
                            {
                                if ((thousandSeparator != defaultThousandSeparator))
                                {
                                    chars [i] = defaultThousandSeparator;
                                    modified = true;
                                }
                                i++;
                                continue;
                            }
                        }
                        break;
                }

                // Without a TokenMatcher, CharScanner.bdfn handles the character and returns the
                // next index, negative on a flush just like the matcher calls.
                if (!dateFmt)
                {
                    i = CharScanner.bdfn (chars, i, chars.Length, num, buffer);
                    if (i < 0)
                    {
                        i = -i - 1;
                        num = i;
                    }
                    continue;
                }
            }
            else
            {
                // With standard separators, only 'General' and AM/PM markers are skipped whole.
                // Everything else goes to the matcher, which is non-null here because dateFmt had
                // to be true to pass the early return.
                switch (ch)
                {
                    case 'G':
                    case 'g':
                        int edlen = MatchLocaleSuffix (chars, i, chars.Length, lcid);
                        if (edlen > 0)
                        {
                            i += edlen;
                            continue;
                        }
                        break;
                    case 'A':
                    case 'a':
                        int amlen = MatchTimeSeparator (chars, i, chars.Length);
                        if (amlen >= 1)
                        {
                            i += amlen;
                            continue;
                        }
                        break;
                }
            }

            // This is the common matcher path for characters the switches did not finish. When
            // aefs reports true and local separators are in use, the section is treated as
            // date/time.
            mfi.aefr ();
            if (datePattern)
            {
                i = awb.ConsumeText (chars, i, chars.Length, num, buffer, mfi);
            }
            else
            {
                i = awb.ConsumeEscaped (chars, i, chars.Length, num, buffer, mfi);
            }
            if (i < 0)
            {
                i = -i - 1;
                num = i;
            }
            if (localSeparators && mfi.aefs ())
            {
                dateTimePattern = true;
                escapeSymbolFound = false;
                fraction = true;
            }
        }
        // Once anything has been flushed, the rest of chars is appended and the result is built
        // from buffer. If the last section ended in the fraction state, the recorded position gets
        // decimalSeparator back.
        if (num > 0)
        {
            if ((num < chars.Length))
            {
                buffer.Append (chars, num, chars.Length - num);
            }
            if (fraction)
            {
                if ((fractionPos > -1))
                {
                    buffer [fractionPos] = decimalSeparator;
                }
            }
            return buffer.ToString ();
        }
        // Without a flush, in-place edits come back as a new string; otherwise the original
        // instance is returned.
        if (modified)
        {
            return new string (chars);
        }
        return pattern;
    }

    /// <summary>
    /// Called with b on a 'G' or 'g'. Returns 7 when the next six characters spell 'eneral' in any
    /// case. Returns 6 when CultureHelper.qit accepts lcid 2052 against g and b is followed by '/'
    /// and a fixed four-character sequence. Returns -1 otherwise, and each check needs the whole
    /// token inside the array.
    /// </summary>
    internal static int MatchLocaleSuffix (char[] a, int b, int e, short g)
    {
        if ((b + 6) < a.Length)
        {
            if (((a [b + 1] | 0x20) == 'e') && ((a [b + 2] | 0x20) == 'n') && ((a [b + 3] | 0x20) == 'e') && ((a [b + 4] | 0x20) == 'r') && ((a [b + 5] | 0x20) == 'a') && ((a [b + 6] | 0x20) == 'l'))
            {
                return 7;
            }
        }

        if (CultureHelper.qit ((short)2052, g) && (b + 5) < a.Length)
        {
            if ((a [b + 1] == '/') && (a [b + 2] == '\u901A') && (a [b + 3] == '\u7528') && a [b + 4] == '\u683C' && a [b + 5] == '\u5F0F')
            {
                return 6;
            }
        }
        return -1;
    }
    /// <summary>
    /// Called with b on an 'A' or 'a'. Compared through char.ToLower, it returns 5 for a following
    /// "m/pm", 3 for "/p", and -1 otherwise. The "/p" test repeats outside the length guard so a
    /// short pattern still matches; for example, "h A/P" with b=2 fails b+4 &lt; 5 but passes b+2
    /// &lt; 5 and returns 3.
    /// </summary>
    internal static int MatchTimeSeparator (char[] a, int b, int e)
    {
        int pos = b;
        if ((pos + 4) < a.Length)
        {
            if ((a [b + 2] == '/') && (char.ToLower (a [b + 1]) == 'm') && (char.ToLower (a [b + 3]) == 'p') && (char.ToLower (a [b + 4]) == 'm'))
            {
                return 5;
            }

            if ((a [b + 1] == '/') && (char.ToLower (a [b + 2]) == 'p'))
            {
                return 3;
            }
        }

        if (((b + 2) < a.Length) && (a [b + 1] == '/') && (char.ToLower (a [b + 2]) == 'p'))
        {
            return 3;
        }
        return -1;
    }

    /// <summary>
    /// Makes the same HasStandardSeparators test that NormalizeNumberPattern uses to decide on
    /// separator rewriting, reached through bsnp().brys().
    /// </summary>
    internal static bool IsSimpleFormat (CultureData a)
    {
        CultureData it = a;
        return it.bsnp ().brys ().HasStandardSeparators ();
    }

    /// <summary>
    /// Pads a to b digits by inserting after any minus sign, so the sign does not count toward b.
    /// Example: a=7, b=2 appends "7", leaving a shortfall of 1, so '0' is inserted to give "07". A
    /// shortfall of 2 to 10 inserts a pooled string; a larger shortfall rebuilds the digits behind
    /// that many '0' characters; and a zero or negative shortfall adds nothing.
    /// </summary>
    public static void AppendPadded (int a, int b, StringBuilder e)
    {
        int start = e.Length;
        e.Append (a);
        if ((a < 0))
        {
            start += 1;
        }
        // b becomes the shortfall: the requested width minus the digits just written.
        b -= e.Length - start;
        switch (b)
        {
            case 0:
                break;
            case 1:
                e.Insert (start, '0');
                break;
            case 2:
                e.Insert (start, StringPool.Lookup (-187825396));
                break;
            case 3:
                e.Insert (start, StringPool.Lookup (-187825385));
                break;
            case 4:
                e.Insert (start, StringPool.Lookup (-187800786));
                break;
            case 5:
                e.Insert (start, StringPool.Lookup (-187800781));
                break;
            case 6:
                e.Insert (start, StringPool.Lookup (-187800825));
                break;
            case 7:
                e.Insert (start, StringPool.Lookup (-187800822));
                break;
            case 8:
                e.Insert (start, StringPool.Lookup (-187800808));
                break;
            case 9:
                e.Insert (start, StringPool.Lookup (-187800599));
                break;
            case 10:
                e.Insert (start, StringPool.Lookup (-187800583));
                break;
            default:
                if ((b >= 0))
                {
                    string str = e.ToString (start, e.Length - start);
                    e.Length = start;
                    while ((b > 0))
                    {
                        b -= 1;
                        e.Append ('0');
                    }
                    e.Append (str);
                }
                break;
        }
        return;
    }

    /// <summary>
    /// Writes yyyy-MM-ddTHH:mm:ss plus 'Z', using the fields as given with no conversion here.
    /// </summary>
    public static void AppendIsoDateTime (DateTime a, StringBuilder b)
    {
        AppendPadded (a.Year, 4, b);
        b.Append ('-');
        AppendPadded (a.Month, 2, b);
        b.Append ('-');
        AppendPadded (a.Day, 2, b);
        b.Append ('T');
        AppendPadded (a.Hour, 2, b);
        b.Append (':');
        AppendPadded (a.Minute, 2, b);
        b.Append (':');
        AppendPadded (a.Second, 2, b);
        b.Append ('Z');
    }

    /// <summary>
    /// Uses the same fields with no separators, giving yyyyMMddHHmmssZ.
    /// </summary>
    public static void AppendCompactDateTime (DateTime a, StringBuilder b)
    {
        AppendPadded (a.Year, 4, b);
        AppendPadded (a.Month, 2, b);
        AppendPadded (a.Day, 2, b);
        AppendPadded (a.Hour, 2, b);
        AppendPadded (a.Minute, 2, b);
        AppendPadded (a.Second, 2, b);
        b.Append ('Z');
    }
    /// <summary>
    /// A null a throws NullReferenceException from IndexOf. Text with no '@' returns false, and an
    /// '@' at index 0 returns true at once. Otherwise the chars are walked from 0 through the
    /// positions CharScanner.bdfl returns, and the result is true only if one of those positions
    /// holds '@'.
    /// </summary>
    public static bool ContainsAtSign (string a)
    {
        int pos = a.IndexOf ('@');
        if (pos < 0)
        {
            return false;
        }
        else
            if (pos == 0)
        {
            return true;
        }
        char[] chars = a.ToCharArray ();
        pos = 0;
        do
        {
            pos = CharScanner.bdfl (chars, pos, chars.Length);
            if (pos >= chars.Length)
            {
                return false;
            }
        }
        while (chars [pos] != '@');
        return true;
    }
}
