/*
 * Formats cell values as dates and times and rewrites custom date/time format patterns.
 * DateTimeTokenWriter routes each value by its TypeCode: DateTime goes to the date writer, Int32
 * and Double are treated as serial day numbers, and other types fall back to the CharScanner base.
 * Its pattern methods share one flags integer. TryNormalizeTokens fills it with the fields found
 * and a field-order code, and ReadPatternToken, GetFieldKind and ResultCategoryProperty read it
 * later, so normalization must run first, as TryReplaceEscapes arranges. ParseTokens splits a
 * pattern into per-field formatter parts, EntryListWriter emits an entry collection through a
 * MarkupWriter, and ParsingHelpers offers static index and node lookups.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;

/// <summary>
/// Abstract base for date/time pattern writers. Subclasses can override WriteDateTimeWithOffset,
/// HasTrailingSeparator and IncludesDate to change how serial numbers and negative values are
/// rendered. The scan methods share one return convention. A non-negative result is the next index
/// to read, with nothing written. A negative result is -(next)-1, meaning output already holds
/// everything up to next.
/// </summary>
internal abstract class DateTimeTokenWriter : CharScanner
{
    /// <summary>
    /// DateTime.MaxValue less 500 milliseconds, computed once by the static constructor. Being
    /// static and readonly, it is shared by every instance.
    /// </summary>
    protected static readonly DateTime MaxDateCutoff;

    /// <summary>
    /// Bit set describing the pattern: 1 year (also set by 'e'), 2 a month run of four or six-plus
    /// letters, 4 a three- or five-letter month, 8 a one- or two-letter month, 16 day, 32 hour, 64
    /// minute, 128 second, 256 the am/pm letter sequence, 512 'g'. Bits 27 to 29 (mask 0x38000000)
    /// hold a field-order code from 2 to 7. The code is written only while those bits are still
    /// zero, so the first decision sticks.
    /// </summary>
    protected int flags;

    /// <summary>
    /// Copies the flag bits of another writer and reuses its LocaleProvider, so the new writer
    /// starts with the same detected fields and order code.
    /// </summary>
    protected DateTimeTokenWriter(DateTimeTokenWriter source) : base(source.LocaleProvider)
    {
        flags = source.flags;
    }

    /// <summary>
    /// Same as the copying constructor, but the new writer is bound to the given FormatContext
    /// instead of the source's locale provider.
    /// </summary>
    protected DateTimeTokenWriter(DateTimeTokenWriter source, FormatContext context) : base(context)
    {
        flags = source.flags;
    }

    static DateTimeTokenWriter()
    {
        DateTime maxValue = DateTime.MaxValue;
        // Subtracting keeps the result inside the DateTime range; AddMilliseconds throws
        // ArgumentOutOfRangeException when the result would leave it.
        MaxDateCutoff = maxValue.AddMilliseconds(-500.0);
    }

    /// <summary>
    /// Entry point for formatting one value. For Boolean and all other non-date types, the base
    /// writer gets the first try. Its result is returned as is unless its kind is FormatKind.None;
    /// only then does bdfl get to fill the same MarkedText.
    /// </summary>
    public override MarkedText WriteValue(RenderContext3 context, TypeCode typeCode, object value)
    {
        switch (typeCode)
        {
            case TypeCode.DateTime:
                return FormatDateTime(context, (DateTime) value);
            case TypeCode.Int32:
                // Only a double overload of FormatSerialDate exists, so the int is widened to
                // double; 45000 is handled exactly like 45000.0.
                return FormatSerialDate(context, (int) value);
            case TypeCode.Double:
                return FormatSerialDate(context, (double) value);
            case TypeCode.Boolean:
                MarkedText result = base.WriteValue(context, typeCode, value);
                if (result.GetKind() != FormatKind.None)
                {
                    return result;
                }
                // Only reached when the base produced nothing (kind None). bdfl receives the same
                // MarkedText instance, and that instance is what gets returned.
                bdfl(context, (bool) value, result);
                return result;
            default:
                MarkedText result2 = base.WriteValue(context, typeCode, value);
                if (result2.GetKind() != FormatKind.None)
                {
                    return result2;
                }
                bdfl(value, typeCode, result2);
                return result2;
        }
    }

    /// <summary>
    /// Formats a date that may have come from a serial number. serial carries the original numeric
    /// value, or 0.0 for a DateTime input when HasTrailingSeparator is false, and here it only
    /// decides the negative case. The base writer still has priority: any result whose kind is not
    /// None comes back untouched.
    /// </summary>
    internal virtual MarkedText WriteDateTimeWithOffset(RenderContext3 context, DateTime dateTime, double serial, bool direct)
    {
        MarkedText result = base.WriteValue(context, TypeCode.DateTime, dateTime);
        if (result.GetKind() != FormatKind.None)
        {
            return result;
        }
        // For a negative serial with IncludesDate true, the result is reduced to the single
        // character from context.aymw(). With IncludesDate false, the empty base result is kept.
        if (serial < 0.0 && IncludesDate())
        {
            result.SetSingleChar(context.aymw());
            return result;
        }
        return result;
    }

    /// <summary>
    ///     Formats the specified <see cref="T:System.DateTime" /> instance.
    /// </summary>
    protected MarkedText WriteDateTimeValue(RenderContext3 context, DateTime dateTime)
    {
        // Unlike WriteDateTimeWithOffset, this variant ignores any serial. Whenever the base
        // leaves the kind at None, the result is set to the single character from context.aymw().
        MarkedText result = base.WriteValue(context, TypeCode.DateTime, dateTime);
        if (result.GetKind() != FormatKind.None)
        {
            return result;
        }
        result.SetSingleChar(context.aymw());
        return result;
    }

    private MarkedText FormatDateTime(RenderContext3 context, DateTime dateTime)
    {
        DateTimeTokenWriter writer = this;
        DateTime value = dateTime;
        // The serial is computed with bdfl only when HasTrailingSeparator is overridden to return
        // true. The base version returns false, so a DateTime normally arrives with serial 0.0 and
        // is never treated as negative.
        return writer.WriteDateTimeWithOffset(context, value, HasTrailingSeparator() ? bdfl(value) : 0.0, true);
    }

    /// <summary>
    /// Formats a serial day number in three ranges. Above the upper threshold, the number is
    /// written as a plain double with the single aymw() character set. Negative values depend on a
    /// locale switch. Everything else is converted with bdfm, or replaced by DateTime.MinValue when
    /// IncludesDate is false.
    /// </summary>
    private MarkedText FormatSerialDate(RenderContext3 context, double serial)
    {
        // Values past this threshold are not converted to a date at all. The double is formatted
        // by the base and then marked with the single character from aymw().
        if (serial > 2958465.9999940004)
        {
            MarkedText result = base.WriteValue(context, TypeCode.Double, serial);
            result.SetSingleChar(context.aymw());
            return result;
        }
        if (serial < 0.0)
        {
            // When the locale switch from aqbd().bryo() is on, the absolute value is formatted and
            // a minus sign is prefixed: -1.5 is written as 1.5 would be, then '-' is inserted at
            // position 0.
            if (LocaleProvider.aqbd().bryo())
            {
                MarkedText result2 = WriteDateTimeWithOffset(context, IncludesDate() ? bdfm(0.0 - serial) : DateTime.MinValue, 0.0 - serial, true);
                // The sign is inserted only when the result is not dirty, so a result that has
                // already been replaced is left as it is.
                if (!result2.IsDirty())
                {
                    result2.InsertChar(0, '-');
                }
                return result2;
            }
            // Without the locale switch, the negative serial is passed through unchanged together
            // with DateTime.MinValue. If the base leaves kind None and IncludesDate is true,
            // WriteDateTimeWithOffset then yields the single aymw() character.
            return WriteDateTimeWithOffset(context, DateTime.MinValue, serial, true);
        }
        // Non-negative serials up to the threshold are converted with bdfm when IncludesDate is
        // true. Otherwise DateTime.MinValue stands in, and the serial is still passed along.
        return WriteDateTimeWithOffset(context, IncludesDate() ? bdfm(serial) : DateTime.MinValue, serial, true);
    }

    /// <summary>
    /// Runs TryNormalizeTokens first, then rewrites the normalized pattern for the current locale.
    /// Runs starting with 'a' or 'A' are re-quoted, and every other token goes through
    /// ReadPatternToken. Returns true, with the rewritten pattern appended to output, when either
    /// pass changed something. Returns false, leaving output unchanged, when neither did.
    /// </summary>
    protected bool TryReplaceEscapes(char[] chars, int start, int end, StringBuilder output)
    {
        bool result = false;
        int length = output.Length;
        if (TryNormalizeTokens(chars, start, end, output))
        {
            if (output.Length > length)
            {
                // If normalization appended text, that text becomes the array to scan and output
                // is cut back to its earlier length, so the second pass starts from the caller's
                // original output. If normalization only changed letters in place, chars already
                // holds the normalized pattern.
                chars = output.ToString(length, output.Length - length).ToCharArray();
                output.Length = length;
            }
            result = true;
        }
        // From here the scan covers the whole chars array from index 0. copied marks the first
        // character not yet written to output.
        start = 0;
        end = chars.Length;
        int copied = 0;
        while (start < end)
        {
            // (c | 0x20) == 97 matches 'a' or 'A'. If SkipDateFormatChars consumes a run starting
            // here, the pending literal text is flushed and the run is re-appended through
            // AppendQuotedRange.
            if ((chars[start] | 0x20) == 97)
            {
                int next = TextHelper.SkipDateFormatChars(chars, start, end);
                if (next > start)
                {
                    if (copied < start)
                    {
                        output.Append(chars, copied, start - copied);
                    }
                    TextHelper.AppendQuotedRange(output, chars, start, next);
                    start = (copied = next);
                    continue;
                }
            }
            // A negative return means ReadPatternToken already wrote output up to a resume point
            // encoded as -(next)-1. For example, -7 decodes to 6, which becomes both the scan
            // position and copied.
            start = ReadPatternToken(chars, start, end, copied, output);
            if (start < 0)
            {
                start = -start - 1;
                copied = start;
            }
        }
        // copied > 0 means the second pass wrote something. The untouched tail is appended so that
        // output holds the complete pattern.
        if (copied > 0)
        {
            if (copied < end)
            {
                output.Append(chars, copied, end - copied);
            }
            return true;
        }
        // The second pass changed nothing but normalization did, so the normalized array is
        // appended whole.
        if (result)
        {
            output.Append(chars);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Normalizes the letter case of date/time tokens in chars[start..end) in place (y, d and s
    /// lower case, months 'M', minutes 'm') and records fields and order in flags. A one- or
    /// two-letter m/M run is ambiguous. It becomes minutes after an hour, after seconds when no
    /// minute was seen yet, or when a seconds field follows it; otherwise it is a month. Returns
    /// true if any letter changed or anything was appended.
    /// </summary>
    protected bool TryNormalizeTokens(char[] chars, int start, int end, StringBuilder output)
    {
        // Position, in output coordinates, of an undecided one- or two-letter run, or -1 when none
        // is pending. It is computed as if everything since copied had already been appended, so
        // comparing it with output.Length later tells which buffer holds the run.
        int pendingMonth = -1;
        // Set once a minute field is known. A later short run after seconds is then not turned
        // into minutes.
        bool minutesSeen = false;
        int monthLength = 0;
        int index = start;
        int copied = start;
        // Last field letter seen. It starts as a space so that the first short run is never taken
        // as minutes. Characters handled as literals do not update it.
        char previous = ' ';
        bool result = false;
        while (index < end)
        {
            switch (chars[index])
            {
                // 'a' and 'A' are stepped over one at a time. The am/pm check happens when the
                // following M is reached.
                case 'A':
                case 'a':
                    break;
                case 'Y':
                case 'y':
                    // A year closes a pending short run as a month. If no order code exists yet,
                    // the code becomes 3 when a day flag is present and 6 otherwise.
                    if (pendingMonth > -1)
                    {
                        AddMonthFlag(monthLength);
                        if ((flags & 0x38000000) == 0)
                        {
                            if (HasFlag(DateFlags.Day))
                            {
                                flags |= 402653184;
                            }
                            else
                            {
                                flags |= 805306368;
                            }
                        }
                        pendingMonth = -1;
                    }
                    // result turns true the first time a character actually changes, so an already
                    // normalized pattern with nothing to insert returns false.
                    if (!result && chars[index] != 'y')
                    {
                        result = true;
                    }
                    chars[index] = 'y';
                    previous = 'y';
                    AddYearFlag();
                    break;
                case 'D':
                case 'd':
                    // A day closes a pending short run as a month. If no order code exists yet, it
                    // becomes 4 when a year flag is present, else 2.
                    if (pendingMonth > -1)
                    {
                        AddMonthFlag(monthLength);
                        if ((flags & 0x38000000) == 0)
                        {
                            if (HasFlag(DateFlags.Year))
                            {
                                flags |= 536870912;
                            }
                            else
                            {
                                flags |= 268435456;
                            }
                        }
                        pendingMonth = -1;
                    }
                    if (!result && chars[index] != 'd')
                    {
                        result = true;
                    }
                    chars[index] = 'd';
                    previous = 'd';
                    flags |= 16;
                    // The day itself also sets the order code when none exists: 2 if a month flag
                    // is set, else 5 if a year flag is set. With neither flag, the decision waits
                    // for a later field.
                    if ((flags & 0x38000000) == 0)
                    {
                        if (HasFlag(DateFlags.Month))
                        {
                            flags |= 268435456;
                        }
                        else if (HasFlag(DateFlags.Year))
                        {
                            flags |= 671088640;
                        }
                    }
                    break;
                // 'e' counts as a year in flags but is not rewritten.
                case 'E':
                case 'e':
                    AddYearFlag();
                    break;
                case 'G':
                case 'g':
                    flags |= 512;
                    break;
                case 'H':
                case 'h':
                    // An hour also closes a pending run as a month. previous keeps the exact case
                    // of the hour letter, so the next short run is read as minutes.
                    if (pendingMonth > -1)
                    {
                        AddMonthFlag(monthLength);
                        ResolveOrder();
                        pendingMonth = -1;
                    }
                    previous = chars[index];
                    flags |= 32;
                    break;
                case 'S':
                case 's':
                    // A seconds field after an undecided run turns that run into minutes. If the
                    // run has already been flushed (pendingMonth below output.Length), the letters
                    // are changed in output. Otherwise the position is mapped back into chars by
                    // adding copied - output.Length. In "mm:ss" with empty output and copied 0,
                    // the run gets pendingMonth 0, and its two letters become 'm' in whichever
                    // buffer holds them.
                    if (pendingMonth > -1)
                    {
                        flags |= 64;
                        if (pendingMonth < output.Length)
                        {
                            for (int stop = pendingMonth + monthLength; pendingMonth < stop; pendingMonth++)
                            {
                                output[pendingMonth] = 'm';
                            }
                        }
                        else
                        {
                            pendingMonth += copied - output.Length;
                            for (int stop = pendingMonth + monthLength; pendingMonth < stop; pendingMonth++)
                            {
                                chars[pendingMonth] = 'm';
                            }
                        }
                        pendingMonth = -1;
                        minutesSeen = true;
                    }
                    if (!result && chars[index] != 's')
                    {
                        result = true;
                    }
                    chars[index] = 's';
                    previous = 's';
                    flags |= 128;
                    break;
                case 'M':
                case 'm':
                    {
                        // Detects the am/pm sequence around this M: 'a' or 'A' before it, then
                        // '/', 'p' or 'P', and 'm' or 'M' after it, as in "AM/PM". Bit 256 is set
                        // and the four characters from the M onward are skipped, so the M is never
                        // read as a month.
                        if (index > 0 && index + 3 < end && chars[index + 1] == '/' && (chars[index - 1] | 0x20) == 97 && (chars[index + 2] | 0x20) == 112 && (chars[index + 3] | 0x20) == 109)
                        {
                            flags |= 256;
                            index += 4;
                            continue;
                        }
                        // monthLength first holds the run's start and, after the loop, its length.
                        // The loop counts m and M alike, so "mM" is a run of two.
                        monthLength = index;
                        for (index++; index < end && (chars[index] | 0x20) == 109; index++)
                        {
                        }
                        monthLength = index - monthLength;
                        switch (monthLength)
                        {
                            case 1:
                            case 2:
                                {
                                    char target = 'M';
                                    bool isMinute = false;
                                    // Only a preceding hour, or seconds with no minute seen yet,
                                    // turns the run into minutes. Any other previous value leaves
                                    // target 'M'.
                                    switch (previous)
                                    {
                                        case 'H':
                                        case 'h':
                                            target = 'm';
                                            minutesSeen = true;
                                            isMinute = true;
                                            flags |= 64;
                                            previous = 'm';
                                            break;
                                        // After seconds the run is always flagged isMinute, so it
                                        // is never left pending. It is written as 'm' only if no
                                        // minute was seen before; otherwise it becomes 'M' without
                                        // any month flag.
                                        case 's':
                                            if (!minutesSeen)
                                            {
                                                target = 'm';
                                                minutesSeen = true;
                                                flags |= 64;
                                            }
                                            previous = 'm';
                                            isMinute = true;
                                            break;
                                    }
                                    if (!result && chars[index - 1] != target)
                                    {
                                        result = true;
                                    }
                                    chars[index - 1] = target;
                                    if (monthLength > 1)
                                    {
                                        if (!result && chars[index - 2] != target)
                                        {
                                            result = true;
                                        }
                                        chars[index - 2] = target;
                                    }
                                    if (isMinute)
                                    {
                                        pendingMonth = -1;
                                        continue;
                                    }
                                    // Undecided run: its position is recorded so that a later y,
                                    // d, h or s, or the end of the pattern, can settle it.
                                    pendingMonth = output.Length + index - copied - monthLength;
                                    continue;
                                }
                            // Three- and five-letter runs are always months (bit 4) and are
                            // upper-cased. ResolveOrder then sets the order code if a year or day
                            // is already known.
                            case 3:
                                {
                                    pendingMonth = -1;
                                    if (chars[index - 1] != 'M')
                                    {
                                        chars[index - 1] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 2] != 'M')
                                    {
                                        chars[index - 2] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 3] != 'M')
                                    {
                                        chars[index - 3] = 'M';
                                        result = true;
                                    }
                                    flags |= 4;
                                    ResolveOrder();
                                    continue;
                                }
                            case 5:
                                {
                                    pendingMonth = -1;
                                    if (chars[index - 1] != 'M')
                                    {
                                        chars[index - 1] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 2] != 'M')
                                    {
                                        chars[index - 2] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 3] != 'M')
                                    {
                                        chars[index - 3] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 4] != 'M')
                                    {
                                        chars[index - 4] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 5] != 'M')
                                    {
                                        chars[index - 5] = 'M';
                                        result = true;
                                    }
                                    flags |= 4;
                                    ResolveOrder();
                                    continue;
                                }
                            // Four-letter runs are months too, but they set bit 2 instead of bit
                            // 4.
                            case 4:
                                {
                                    pendingMonth = -1;
                                    if (chars[index - 1] != 'M')
                                    {
                                        chars[index - 1] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 2] != 'M')
                                    {
                                        chars[index - 2] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 3] != 'M')
                                    {
                                        chars[index - 3] = 'M';
                                        result = true;
                                    }
                                    if (chars[index - 4] != 'M')
                                    {
                                        chars[index - 4] = 'M';
                                        result = true;
                                    }
                                    flags |= 2;
                                    ResolveOrder();
                                    continue;
                                }
                            // Runs of six or more letters are not kept. Pending literal text is
                            // flushed, the run is replaced by a pooled string, and copied jumps
                            // past the run. That append is what later makes the method return true
                            // through copied > start.
                            default:
                                {
                                    pendingMonth = -1;
                                    if (copied < index - monthLength)
                                    {
                                        output.Append(chars, copied, index - monthLength - copied);
                                    }
                                    copied = index;
                                    output.Append(StringPool.Lookup(-187825336));
                                    flags |= 2;
                                    ResolveOrder();
                                    continue;
                                }
                        }
                    }
                // For a bracketed field, only the first letter inside is checked. An h marks an
                // hour and makes the next short run minutes; an m marks minutes. The bracketed
                // text itself is then handled by ReadQuotedLiteral.
                case '[':
                    if (index + 1 < end)
                    {
                        switch (chars[index + 1])
                        {
                            case 'H':
                            case 'h':
                                previous = chars[index + 1];
                                flags |= 32;
                                break;
                            case 'M':
                            case 'm':
                                minutesSeen = true;
                                flags |= 64;
                                break;
                        }
                    }
                    // Same return convention as elsewhere: non-negative is the next index with
                    // nothing written, and negative is -(next)-1 after output was written up to
                    // next.
                    index = ReadQuotedLiteral(chars, index, end, copied, output);
                    if (index >= 0)
                    {
                        continue;
                    }
                    index = -index - 1;
                    copied = index;
                    continue;
                default:
                    index = ReadQuotedLiteral(chars, index, end, copied, output);
                    if (index >= 0)
                    {
                        continue;
                    }
                    index = -index - 1;
                    copied = index;
                    continue;
            }
            index++;
        }
        // A run still pending at the end of the range is taken as a month.
        if (pendingMonth > -1)
        {
            AddMonthFlag(monthLength);
            ResolveOrder();
        }
        // If anything was appended, the remaining tail is added so output holds the whole
        // normalized range. Otherwise only the in-place case changes are reported through result.
        if (copied > start)
        {
            if (copied < end)
            {
                output.Append(chars, copied, end - copied);
            }
            return true;
        }
        return result;
    }

    /// <summary>
    /// Maps a month run length to its bit: 3 or 5 letters give 4, 1 or 2 give 8, and any other
    /// length (4, or 6 and more) gives 2.
    /// </summary>
    private void AddMonthFlag(int monthLength)
    {
        switch (monthLength)
        {
            case 3:
            case 5:
                flags |= 4;
                break;
            case 1:
            case 2:
                flags |= 8;
                break;
            default:
                flags |= 2;
                break;
        }
    }

    /// <summary>
    /// Sets the order code after a month is settled, when no code exists yet: 4 if a year flag is
    /// present, otherwise 3 if a day flag is. With neither, nothing is set yet.
    /// </summary>
    private void ResolveOrder()
    {
        if ((flags & 0x38000000) == 0)
        {
            if (HasFlag(DateFlags.Year))
            {
                flags |= 536870912;
            }
            else if (HasFlag(DateFlags.Day))
            {
                flags |= 402653184;
            }
        }
    }

    /// <summary>
    /// Marks a year (bit 1). When no order code exists, sets 6 if a month flag is present, or else
    /// 7 if a day flag is.
    /// </summary>
    private void AddYearFlag()
    {
        flags |= 1;
        if ((flags & 0x38000000) == 0)
        {
            if (HasFlag(DateFlags.Month))
            {
                flags |= 805306368;
            }
            else if (HasFlag(DateFlags.Day))
            {
                flags |= 939524096;
            }
        }
    }

    /// <summary>
    /// Characters that SkipDateFormatChars consumes from index are flushed after any pending text
    /// and written with a backslash before each one. The return of -next-1 tells the caller that
    /// output is filled up to next. Anything else is left to the base implementation.
    /// </summary>
    protected override int ReadQuotedLiteral(char[] chars, int index, int end, int copied, StringBuilder output)
    {
        int next = TextHelper.SkipDateFormatChars(chars, index, end);
        if (next > index)
        {
            if (copied < index)
            {
                output.Append(chars, copied, index - copied);
            }
            while (index < next)
            {
                output.Append('\\');
                output.Append(chars[index]);
                index++;
            }
            return -next - 1;
        }
        return base.ReadQuotedLiteral(chars, index, end, copied, output);
    }

    /// <summary>
    /// Locale pass over a normalized pattern. '/' becomes the locale's date separator, and three or
    /// more 'd' are replaced by TextHelper tag strings. Month runs are flagged, and three-letter
    /// runs or runs of four or six-plus letters may be replaced by marker strings chosen by the day
    /// bit. Other runs consumed by SkipDateFormatChars are kept, and the rest go to the base.
    /// </summary>
    protected override int ReadPatternToken(char[] chars, int index, int end, int copied, StringBuilder output)
    {
        switch (chars[index])
        {
            case '/':
                {
                    // The separator comes from the locale. When it is already '/', nothing is
                    // written and the scan simply moves on.
                    char separator = LocaleProvider.aqbd().brys().bejk();
                    if (separator != '/')
                    {
                        if (copied < index)
                        {
                            output.Append(chars, copied, index - copied);
                        }
                        output.Append(separator);
                        // -index-2 is the encoded form of index+1. With index 4 it returns -6,
                        // which the caller decodes to 5, the character after the slash.
                        return -index - 2;
                    }
                    return index + 1;
                }
            // One or two 'd' are left as they are. Exactly three are replaced by
            // TextHelper.OpenTag(), and four or more by TextHelper.CloseTag(), consuming the whole
            // run.
            case 'd':
                {
                    int dayEnd = index + 1;
                    if (dayEnd < end && chars[dayEnd] == 'd')
                    {
                        dayEnd++;
                        if (dayEnd < end && chars[dayEnd] == 'd')
                        {
                            dayEnd++;
                            if (copied < index)
                            {
                                output.Append(chars, copied, index - copied);
                            }
                            if (dayEnd < end && chars[dayEnd] == 'd')
                            {
                                dayEnd++;
                                while (dayEnd < end && chars[dayEnd] == 'd')
                                {
                                    dayEnd++;
                                }
                                output.Append(TextHelper.CloseTag());
                            }
                            else
                            {
                                output.Append(TextHelper.OpenTag());
                            }
                            return -dayEnd - 1;
                        }
                    }
                    return dayEnd;
                }
            // Counts the M run and records its length class in flags. One-, two- and five-letter
            // runs are always kept unchanged.
            case 'M':
                {
                    int monthEnd = index + 1;
                    while (monthEnd < end && chars[monthEnd] == 'M')
                    {
                        monthEnd++;
                    }
                    switch (monthEnd - index)
                    {
                        case 1:
                            {
                                flags |= 8;
                                break;
                            }
                        case 2:
                            {
                                flags |= 8;
                                break;
                            }
                        case 3:
                            {
                                flags |= 4;
                                // The marker depends on bit 16 (day seen), which
                                // TryNormalizeTokens set earlier in the shared flags. When the
                                // marker equals the pooled string, the three letters are kept;
                                // otherwise the marker replaces them.
                                string text = GetTimeMarker(flags);
                                if (text != StringPool.Lookup(-187825315))
                                {
                                    if (copied < index)
                                    {
                                        output.Append(chars, copied, index - copied);
                                    }
                                    output.Append(text);
                                    return -monthEnd - 1;
                                }
                                break;
                            }
                        case 5:
                            {
                                flags |= 4;
                                break;
                            }
                        default:
                            {
                                flags |= 2;
                                string text2 = GetAlternateMarker(flags);
                                // A marker of a different length replaces the run outright. One of
                                // equal length is compared from the end and replaces the run only
                                // if some character differs.
                                if (text2.Length != monthEnd - index)
                                {
                                    if (copied < index)
                                    {
                                        output.Append(chars, copied, index - copied);
                                    }
                                    output.Append(text2);
                                    return -monthEnd - 1;
                                }
                                for (int position = text2.Length - 1; position > -1; position--)
                                {
                                    if (chars[index + position] != text2[position])
                                    {
                                        if (copied < index)
                                        {
                                            output.Append(chars, copied, index - copied);
                                        }
                                        output.Append(text2);
                                        // The lengths are equal here, so -index-text2.Length-1
                                        // decodes to index + text2.Length, which is monthEnd.
                                        return -index - text2.Length - 1;
                                    }
                                }
                                break;
                            }
                    }
                    return monthEnd;
                }
        }
        // Characters other than '/', 'd' and 'M' are kept when SkipDateFormatChars consumes them;
        // otherwise the base decides.
        int next = TextHelper.SkipDateFormatChars(chars, index, end);
        if (next > index)
        {
            return next;
        }
        return base.ReadPatternToken(chars, index, end, copied, output);
    }

    /// <summary>
    /// Builds a copy of the pattern with day, month and year tokens replaced by fixed quoted
    /// values. 'd' becomes 0 and 'dd' becomes 00. 'M' and 'MM' become pooled strings, and three or
    /// more M become calendar.abyo of that token for 1 January 1900. One to three y give 00, and
    /// four or more give 1900. Runs of three or more d are left untouched. Returns null when no
    /// token was replaced.
    /// </summary>
    protected string ReplaceTokens(char[] chars, Calendar calendar)
    {
        StringBuilder stringBuilder = null;
        int copied = 0;
        int index = 0;
        while (index < chars.Length)
        {
            switch (chars[index])
            {
                case 'd':
                    {
                        int dayStart = index;
                        index++;
                        if (index < chars.Length && chars[index] == 'd')
                        {
                            index++;
                            if (index < chars.Length && chars[index] == 'd')
                            {
                                for (index++; index < chars.Length && chars[index] == 'd'; index++)
                                {
                                }
                                break;
                            }
                        }
                        // The builder is created at the first replaced token. copied is always
                        // past that token afterwards, so this happens only once.
                        if (copied == 0)
                        {
                            stringBuilder = new StringBuilder(chars.Length);
                        }
                        if (dayStart > copied)
                        {
                            TextHelper.AppendRangeMerged(stringBuilder, chars, copied, dayStart);
                        }
                        copied = index;
                        TextHelper.AppendQuotedChar(stringBuilder, '0');
                        // index > dayStart + 1 means the run had two letters, so a second quoted 0
                        // follows.
                        if (index > dayStart + 1)
                        {
                            TextHelper.AppendQuotedChar(stringBuilder, '0');
                        }
                        break;
                    }
                case 'M':
                    {
                        if (copied == 0)
                        {
                            stringBuilder = new StringBuilder(chars.Length);
                        }
                        if (index > copied)
                        {
                            TextHelper.AppendRangeMerged(stringBuilder, chars, copied, index);
                        }
                        index++;
                        string text;
                        if (index < chars.Length && chars[index] == 'M')
                        {
                            index++;
                            if (index < chars.Length && chars[index] == 'M')
                            {
                                int monthStart = index - 2;
                                index++;
                                while (index < chars.Length && chars[index] == 'M')
                                {
                                    index++;
                                }
                                text = calendar.abyo(new string(chars, monthStart, index - monthStart), new DateTime(1900, 1, 1));
                            }
                            else
                            {
                                text = StringPool.Lookup(-187825369);
                            }
                        }
                        else
                        {
                            text = StringPool.Lookup(-187720485);
                        }
                        copied = index;
                        if (text.Length == 1)
                        {
                            TextHelper.AppendQuotedChar(stringBuilder, text[0]);
                            break;
                        }
                        char[] array = text.ToCharArray();
                        TextHelper.AppendQuotedRange(stringBuilder, array, 0, array.Length);
                        break;
                    }
                case 'y':
                    {
                        if (copied == 0)
                        {
                            stringBuilder = new StringBuilder(chars.Length);
                        }
                        if (index > copied)
                        {
                            TextHelper.AppendRangeMerged(stringBuilder, chars, copied, index);
                        }
                        index++;
                        // fullYear becomes true only at the fourth consecutive 'y', and any
                        // letters beyond four are swallowed into the same token.
                        bool fullYear = false;
                        if (index < chars.Length && chars[index] == 'y')
                        {
                            index++;
                            if (index < chars.Length && chars[index] == 'y')
                            {
                                index++;
                                if (index < chars.Length && chars[index] == 'y')
                                {
                                    fullYear = true;
                                    index++;
                                    if (index < chars.Length && chars[index] == 'y')
                                    {
                                        index++;
                                        while (index < chars.Length && chars[index] == 'y')
                                        {
                                            index++;
                                        }
                                    }
                                }
                            }
                        }
                        copied = index;
                        if (fullYear)
                        {
                            TextHelper.AppendQuotedRange(stringBuilder, new char[4] { '1', '9', '0', '0' }, 0, 4);
                        }
                        else
                        {
                            TextHelper.AppendQuotedRange(stringBuilder, new char[2] { '0', '0' }, 0, 2);
                        }
                        break;
                    }
                default:
                    // Other characters are stepped over by SkipQuoted and copied later as part of
                    // the next literal range through AppendRangeMerged.
                    index = TextHelper.SkipQuoted(chars, index, chars.Length);
                    break;
            }
        }
        // copied still 0 means no token was found. Returning null tells the caller that no
        // rewritten pattern exists.
        if (copied == 0)
        {
            return null;
        }
        if (copied < chars.Length)
        {
            TextHelper.AppendRangeMerged(stringBuilder, chars, copied, chars.Length);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Splits a pattern into parts. Each numeric field becomes a DateFormatter carrying the literal
    /// text before it: y, one or two M, one or two d, and h, m, s when LocaleProvider.aqbh() is at
    /// least 1. Any other run, such as MMM or ddd, becomes a part through calendar.abyo. A lone
    /// field returns its DateFormatter, and several parts return a DateTimeFormatValue with the
    /// current flags. Returns null when the pattern ends without a numeric field and no part was
    /// collected.
    /// </summary>
    internal DateTimeTokenWriter ParseTokens(char[] chars, Calendar calendar)
    {
        // arrayList collects finished parts in order. kind is the open field (0 for none) and
        // length is its letter count. literalStart is the first character not yet assigned to a
        // part. tokenStart is the start of the open field or of an open non-numeric run, or -1 for
        // none.
        ArrayList arrayList = new ArrayList();
        DateFlags kind = 0;
        int length = 0;
        int literalStart = 0;
        int tokenStart = -1;
        int index = 0;
        while (index < chars.Length)
        {
            switch (chars[index])
            {
                case 'y':
                    if (kind != 0)
                    {
                        // Closes the previous field. Its prefix is the text between literalStart
                        // and tokenStart, or null if empty. The last argument is true when the
                        // field is longer than two letters for a year, or longer than one letter
                        // otherwise: "yyyy" and "MM" give true, while "yy" and "M" give false.
                        arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                        literalStart = tokenStart + length;
                    }
                    else if (tokenStart > -1)
                    {
                        // An open non-numeric run ends where this field starts and is handed to
                        // calendar.abyo as one part.
                        arrayList.Add(calendar.abyo(new string(chars, literalStart, index - literalStart)));
                        literalStart = index;
                    }
                    tokenStart = index;
                    kind = DateFlags.Year;
                    index++;
                    if (index < chars.Length && chars[index] == 'y')
                    {
                        index++;
                        if (index < chars.Length && chars[index] == 'y')
                        {
                            index++;
                            if (index < chars.Length && chars[index] == 'y')
                            {
                                index++;
                                while (index < chars.Length && chars[index] == 'y')
                                {
                                    index++;
                                }
                            }
                        }
                    }
                    length = index - tokenStart;
                    continue;
                // For "yyyyMM", the y run leaves kind Year, tokenStart 0 and length 4. At index 4
                // that field is emitted with no prefix and flag true, and literalStart becomes 4.
                // The MM run then opens a MonthNumber field at 4 with length 2.
                case 'M':
                    if (kind != 0)
                    {
                        arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                        literalStart = tokenStart + length;
                        kind = 0;
                        tokenStart = -1;
                    }
                    index++;
                    if (index < chars.Length && chars[index] == 'M')
                    {
                        index++;
                        if (index < chars.Length && chars[index] == 'M')
                        {
                            // Three or more M do not form a numeric field. Only tokenStart is set,
                            // marking the start of a non-numeric run that a later boundary hands
                            // to calendar.abyo.
                            tokenStart = index - 2;
                            index++;
                            while (index < chars.Length && chars[index] == 'M')
                            {
                                index++;
                            }
                            continue;
                        }
                        length = 2;
                    }
                    else
                    {
                        length = 1;
                    }
                    // With a non-numeric run open, the text from literalStart up to this field is
                    // emitted first as a calendar part, so the field's own prefix starts empty.
                    if (tokenStart > -1)
                    {
                        tokenStart = index - length;
                        arrayList.Add(calendar.abyo(new string(chars, literalStart, tokenStart - literalStart)));
                        literalStart = tokenStart;
                    }
                    else
                    {
                        tokenStart = index - length;
                    }
                    kind = DateFlags.MonthNumber;
                    continue;
                case 'd':
                    if (kind != 0)
                    {
                        arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                        literalStart = tokenStart + length;
                        kind = 0;
                        tokenStart = -1;
                    }
                    index++;
                    length = 1;
                    if (index < chars.Length && chars[index] == 'd')
                    {
                        index++;
                        if (index < chars.Length && chars[index] == 'd')
                        {
                            tokenStart = index - 2;
                            index++;
                            while (index < chars.Length && chars[index] == 'd')
                            {
                                index++;
                            }
                            continue;
                        }
                        length = 2;
                    }
                    if (tokenStart > -1)
                    {
                        tokenStart = index - length;
                        arrayList.Add(calendar.abyo(new string(chars, literalStart, tokenStart - literalStart)));
                        literalStart = tokenStart;
                    }
                    else
                    {
                        tokenStart = index - length;
                    }
                    kind = DateFlags.Day;
                    continue;
                case 'H':
                case 'h':
                    // Time letters form fields only when aqbh() is at least 1; otherwise they fall
                    // through and are treated like any other character.
                    if (LocaleProvider.aqbh() < 1)
                    {
                        break;
                    }
                    if (kind != 0)
                    {
                        arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                        literalStart = tokenStart + length;
                    }
                    else if (tokenStart > -1)
                    {
                        arrayList.Add(calendar.abyo(new string(chars, literalStart, index - literalStart)));
                        literalStart = index;
                    }
                    tokenStart = index;
                    kind = DateFlags.Hour;
                    index++;
                    // Hour runs compare case-insensitively and stop after four letters, so a fifth
                    // h closes that field and starts a new one.
                    if (index < chars.Length && (chars[index] | 0x20) == 104)
                    {
                        index++;
                        if (index < chars.Length && (chars[index] | 0x20) == 104)
                        {
                            index++;
                            if (index < chars.Length && (chars[index] | 0x20) == 104)
                            {
                                index++;
                            }
                        }
                    }
                    length = index - tokenStart;
                    continue;
                case 'm':
                    if (LocaleProvider.aqbh() < 1)
                    {
                        break;
                    }
                    if (kind != 0)
                    {
                        arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                        literalStart = tokenStart + length;
                    }
                    else if (tokenStart > -1)
                    {
                        arrayList.Add(calendar.abyo(new string(chars, literalStart, index - literalStart)));
                        literalStart = index;
                    }
                    tokenStart = index;
                    kind = DateFlags.Minute;
                    index++;
                    if (index < chars.Length && chars[index] == 'm')
                    {
                        index++;
                        if (index < chars.Length && chars[index] == 'm')
                        {
                            index++;
                            while (index < chars.Length && chars[index] == 'm')
                            {
                                index++;
                            }
                        }
                    }
                    length = index - tokenStart;
                    continue;
                case 's':
                    if (LocaleProvider.aqbh() < 1)
                    {
                        break;
                    }
                    if (kind != 0)
                    {
                        arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                        literalStart = tokenStart + length;
                    }
                    else if (tokenStart > -1)
                    {
                        arrayList.Add(calendar.abyo(new string(chars, literalStart, index - literalStart)));
                        literalStart = index;
                    }
                    tokenStart = index;
                    kind = DateFlags.Second;
                    index++;
                    if (index < chars.Length && chars[index] == 's')
                    {
                        index++;
                        if (index < chars.Length && chars[index] == 's')
                        {
                            index++;
                            while (index < chars.Length && chars[index] == 's')
                            {
                                index++;
                            }
                        }
                    }
                    length = index - tokenStart;
                    continue;
            }
            // With a field open, a run consumed by SkipDateFormatChars closes the field and opens
            // a non-numeric run at index. Other characters are skipped and end up in the next
            // field's prefix.
            if (kind != 0)
            {
                int next = TextHelper.SkipDateFormatChars(chars, index, chars.Length);
                if (next > index)
                {
                    arrayList.Add(new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), null, kind, length > ((kind == DateFlags.Year) ? 2 : 1)));
                    literalStart = tokenStart + length;
                    kind = 0;
                    tokenStart = index;
                    index = next;
                    continue;
                }
            }
            else if (tokenStart < 0)
            {
                // With nothing open, a run consumed by SkipDateFormatChars opens a non-numeric
                // run.
                int next2 = TextHelper.SkipDateFormatChars(chars, index, chars.Length);
                if (next2 > index)
                {
                    tokenStart = index;
                    index = next2;
                    continue;
                }
            }
            index = TextHelper.SkipQuoted(chars, index, chars.Length);
        }
        // The last open field becomes the final DateFormatter and also takes the trailing text
        // after it as its suffix, or null when it ends the pattern.
        if (kind != 0)
        {
            DateFormatter item = new DateFormatter(LocaleProvider, (literalStart == tokenStart) ? null : TextHelper.UnquoteRange(chars, literalStart, tokenStart), (tokenStart + length >= chars.Length) ? null : TextHelper.UnquoteRange(chars, tokenStart + length, chars.Length), kind, length > ((kind == DateFlags.Year) ? 2 : 1));
            // A single field with no other parts needs no wrapper and is returned directly.
            if (arrayList.Count < 1)
            {
                return item;
            }
            // Parts are copied in their original order into an IValueFactory array, with the final
            // field last.
            IValueFactory[] array = new IValueFactory[arrayList.Count + 1];
            for (int position = array.Length - 2; position > -1; position--)
            {
                array[position] = (IValueFactory) arrayList[position];
            }
            array[array.Length - 1] = item;
            return new DateTimeFormatValue(LocaleProvider, array, flags);
        }
        // A trailing non-numeric run after earlier parts becomes one more calendar part, covering
        // everything from literalStart. The calendar parameter is reused to hold it.
        if (tokenStart > -1 && arrayList.Count > 0)
        {
            calendar = calendar.abyo(new string(chars, literalStart, chars.Length - literalStart));
            IValueFactory[] array2 = new IValueFactory[arrayList.Count + 1];
            for (int position2 = array2.Length - 2; position2 > -1; position2--)
            {
                array2[position2] = (IValueFactory) arrayList[position2];
            }
            array2[array2.Length - 1] = calendar;
            return new DateTimeFormatValue(LocaleProvider, array2, flags);
        }
        return null;
    }

    /// <summary>
    /// Returns the text of chars[start..end) with escapes removed. A backslash is dropped and the
    /// character after it is kept as is. Double quotes are dropped while the text between them is
    /// kept, so the input a\-"b c"d yields a-b cd.
    /// </summary>
    internal static string UnescapeQuoted(char[] chars, int start, int end)
    {
        StringBuilder stringBuilder = null;
        for (int i = start; i < end; i++)
        {
            char c = chars[i];
            if (c == '\\')
            {
                if (stringBuilder == null)
                {
                    // The builder is created lazily, and its capacity is only a first estimate of
                    // the shorter result.
                    stringBuilder = new StringBuilder(end - start - 1);
                }
                if (start < i)
                {
                    stringBuilder.Append(chars, start, i - start);
                }
                i++;
                stringBuilder.Append(chars[i]);
                // start now marks the first character after the escaped one, to be copied with the
                // next chunk.
                start = i + 1;
            }
            else
            {
                if (c != '"')
                {
                    continue;
                }
                if (stringBuilder == null)
                {
                    stringBuilder = new StringBuilder(Math.Max(0, end - start - 2));
                }
                if (start < i)
                {
                    stringBuilder.Append(chars, start, i - start);
                }
                i++;
                start = i;
                // Copies up to the closing quote; an unclosed quote takes the rest of the range.
                while (i < end && chars[i] != '"')
                {
                    i++;
                }
                if (start < i)
                {
                    stringBuilder.Append(chars, start, i - start);
                }
                start = i + 1;
            }
        }
        if (stringBuilder != null)
        {
            if (start < end)
            {
                stringBuilder.Append(chars, start, end - start);
            }
            return stringBuilder.ToString();
        }
        // No escape or quote was found, so the range is returned unchanged as a new string.
        return new string(chars, start, end - start);
    }

    /// <summary>
    /// Picks between two TextHelper markers by bit 16 (the day bit in flags): set gives
    /// StartMarkerPublic, and clear gives StartMarker. ReadPatternToken uses it for three-letter
    /// month runs.
    /// </summary>
    internal static string GetTimeMarker(int value)
    {
        switch (value & 0x10)
        {
            default:
                return TextHelper.StartMarker();
            case 16:
                return TextHelper.StartMarkerPublic();
        }
    }

    /// <summary>
    /// Makes the same choice between the two end markers. ReadPatternToken uses it for month runs
    /// of four, or of six and more, letters.
    /// </summary>
    internal static string GetAlternateMarker(int value)
    {
        switch (value & 0x10)
        {
            default:
                return TextHelper.EndMarker();
            case 16:
                return TextHelper.EndMarkerPublic();
        }
    }

    internal void AddFlag(DateFlags flag)
    {
        flags |= (int) flag;
    }

    internal bool HasFlag(DateFlags flag)
    {
        return (flags & (int) flag) != 0;
    }

    /// <summary>
    /// Reads the order code from bits 27 to 29; in (flags &gt;&gt; 27) &amp; 7 the shift binds
    /// first. Codes 0 and 1 both fall back to MonthDayYear, so a pattern whose order was never
    /// settled is treated as MonthDayYear. Codes 2 to 7 are cast directly to FieldKind.
    /// </summary>
    internal FieldKind GetFieldKind()
    {
        int order = flags >> 27 & 7;
        if (order > 1)
        {
            return (FieldKind) order;
        }
        return FieldKind.MonthDayYear;
    }

    /// <summary>
    /// The base answer is false, which makes FormatDateTime pass a serial of 0.0.
    /// </summary>
    public virtual bool HasTrailingSeparator()
    {
        return false;
    }

    /// <summary>
    /// The base answer is true. When an override returns false, serial numbers are formatted
    /// against DateTime.MinValue instead of a converted date, and negatives are not replaced by the
    /// marker character.
    /// </summary>
    public virtual bool IncludesDate()
    {
        return true;
    }

    public override FormatKind ValueKindProperty
    {
        get
        {
            return FormatKind.DateTime;
        }
    }

    public override ValueType ResultCategoryProperty
    {
        get
        {
            // 0x21F covers bits 1, 2, 4, 8, 16 and 512 (year, every month form, day and 'g'). Any
            // of them makes the category Custom; otherwise Date is returned, including for a
            // pattern with only time fields.
            if ((flags & 0x21F) != 0)
            {
                return ValueType.Custom;
            }
            return ValueType.Date;
        }
    }
}
/// <summary>
/// Writes an EntryCollection5 through a MarkupWriter. First come thi and a named thj call with two
/// named thh values. Then, for each entry, a named thj call is followed by four named thh values
/// taken from its CellFormat6 and one parameterless thh.
/// </summary>
internal sealed class EntryListWriter : WriterBase3
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private EntryCollection5 entries;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private BuildContext context;

    /// <summary>
    /// Both fields are set once here and only read by WriteTo.
    /// </summary>
    internal EntryListWriter(BuildContext context, EntryCollection5 entries)
    {
        this.entries = entries;
        this.context = context;
    }

    /// <summary>
    /// The writer calls run in a fixed sequence. The opening thj with its two values comes first,
    /// then the entries, and a parameterless thh and a parameterless thj come after the loop.
    /// </summary>
    internal override void WriteTo(MarkupWriter writer)
    {
        CellFormat6 format = default(CellFormat6);
        IDisposable disposable;
        writer.thi();
        writer.thj(StringPool.Lookup(-187975558));
        writer.thh(StringPool.Lookup(-187696177), Constants2.nvl);
        // The second value comes from context.bbck, so WriteTo throws NullReferenceException if
        // bbck is null.
        writer.thh(StringPool.Lookup(-187841548), context.bbck.nvq());
        // Enumerated by hand as foreach would do. Each element is cast to CellFormat6, and the
        // enumerator is disposed in the finally block when it implements IDisposable, even if
        // writing throws.
        IEnumerator enumerator = entries.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                CellFormat6 current = (CellFormat6) enumerator.Current;
                format = current;
                writer.thj(StringPool.Lookup(-187975595));
                writer.thh(StringPool.Lookup(-187979771), format.bcqo());
                writer.thh(StringPool.Lookup(-187707662), format.bcql);
                writer.thh(StringPool.Lookup(-187975592), format.bcqp());
                writer.thh(StringPool.Lookup(-187975633), format.bcqq());
                // The parameterless thh follows each entry's four value calls, so every entry
                // produces the same five-call sequence.
                writer.thh();
            }
        }
        finally
        {
            disposable = enumerator as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
        writer.thh();
        writer.thj();
    }
}
/// <summary>
/// Static helpers for field indices and node resolution; the class holds no instance state.
/// </summary>
internal sealed class ParsingHelpers
{
    /// <summary>
    /// Pooled pattern passed to every ResolveDateNode call.
    /// </summary>
    public static readonly string DefaultPattern = StringPool.Lookup(-188352380);

    /// <summary>
    /// Uses the number from context.bhih() when there is one. Otherwise the next index is one past
    /// context.lty(): with no bhih value and lty() returning 4, the result is 5.
    /// </summary>
    public static int GetNextIndex(FieldContext context)
    {
        BigNumber2 number = context.bhih();
        if (number != null)
        {
            return number.anwa();
        }
        return context.lty() + 1;
    }

    /// <summary>
    /// A plain 'as' cast: returns null both for a null expression and for any expression that is
    /// not an ElementReference.
    /// </summary>
    public static ElementReference AsResolvedNode(Expression expression)
    {
        return expression as ElementReference;
    }

    public static ElementReference ResolveDateNode(IPoint point)
    {
        // Resolves through the point's brqt() object with DefaultPattern and a fresh
        // ResolverContext. The result is cast directly, so a non-null result of another type
        // throws InvalidCastException, while null passes through.
        return (ElementReference) point.brqt().ltw(point, DefaultPattern, new ResolverContext(point));
    }

    /// <summary>
    /// Visitor bound to the point it was created for; ResolveDateNode creates a new one for each
    /// call.
    /// </summary>
    private sealed class ResolverContext : NodeVisitor
    {
        private readonly IPoint point;

        internal ResolverContext(IPoint point)
        {
            this.point = point;
        }
    }
}
