/*
 * Formats a number by letting a SubFormatter write the scaled value and then rewriting the
 * resulting characters in up to three passes. Configure must run first: it takes run, offset and
 * bound tables from a LineBuilder, turns cumulative offsets into widths, counts optional and
 * required positions, sizes the segment arrays and builds the SubFormatter. Prepare then loads
 * separators from a Condition. ParseToken feeds a LineBuilder while a pattern is parsed. Format
 * pads digit segments, inserts literal text from template formatters between digit groups, and
 * finally deletes placeholder characters, recording their positions as marks on the MarkedText.
 */
using System;
using System.Linq;

internal abstract class NumberPatternFormatter : PatternNumberFormatter
{
    /// <summary>
    /// Set by LoadSymbols from the Condition. The padding pass scans for groupSeparator and also
    /// inserts it.
    /// </summary>
    protected char decimalSeparator;
    protected char groupSeparator;

    /// <summary>
    /// Created in Configure; it writes the base digits that Format then rewrites.
    /// </summary>
    private SubFormatter subFormatter;

    /// <summary>
    /// Holds one array of template formatters per run. Runs with a null entry are passed through
    /// unchanged by the literal pass.
    /// </summary>
    private TemplateFormatter[][] runGroups;
    /// <summary>
    /// Holds the per-run digit widths between literals. Configure converts them from cumulative
    /// positions, so they must not be converted twice.
    /// </summary>
    private int[][] groupOffsets;
    /// <summary>
    /// For each segment, true selects right-to-left handling in both the padding pass and the
    /// literal pass; false selects left-to-right.
    /// </summary>
    private BitArrayBase styleState;
    private int[] breakPositions;
    private int[] lineStarts;
    private int[] wrapPositions;
    /// <summary>
    /// Holds sign-encoded widths for each segment. A negative value marks an optional position,
    /// which becomes a removable placeholder; a non-negative value marks a required position, which
    /// becomes '0'.
    /// </summary>
    private int[][] spanBounds;
    /// <summary>
    /// The number of extra characters the literal pass reserves in its buffer.
    /// </summary>
    private int totalLength;
    /// <summary>
    /// Counted in Configure from the signs in spanBounds. Their sum sizes the padding buffer.
    /// </summary>
    private int optionalCount;
    private int requiredCount;
    /// <summary>
    /// Boundaries of the digit segments. An entry in segmentSkips counts leading characters, such
    /// as a minus sign, that belong before the digits.
    /// </summary>
    private int[] segmentStarts;
    private int[] segmentSkips;

    /// <summary>
    /// Format sets only the first and last boundary entries before this call. Everything after it
    /// reads every entry and works on the returned characters.
    /// </summary>
    protected abstract char[] ApplySegments(char[] chars, int[] starts, int[] skips);
    /// <summary>
    /// The SubFormatter writes into text first. Format then reads those characters back and
    /// replaces them.
    /// </summary>
    internal override void WriteScaled(RenderContext3 context, double value, MarkedText text)
    {
        subFormatter.WriteScaled(context, value, text);
        Format(text.GetChars(), context, text);
    }

    /// <summary>
    /// Returns the lowest char value not present in chars. It compares all 65536 values against
    /// every element, so the cost grows with the input length.
    /// </summary>
    private char FindUnusedChar(char[] chars)
    {
        for (int i = 0; i < 65536; i++)
        {
            char candidate = (char)i;
            bool unused = true;

            foreach (char existing in chars)
            {
                if (existing == candidate)
                {
                    unused = false;
                    break;
                }
            }
            if (unused) return candidate;
        }
        // Reached only when every one of the 65536 values occurs in chars.
        throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187826035));
    }

    /// <summary>
    /// Runs a padding pass and a literal pass, each only when Configure found data for it, then a
    /// placeholder-removal pass, and always ends by storing the characters as a Number.
    /// </summary>
    internal void Format(char[] chars, RenderContext3 context, MarkedText text)
    {
        // The first segment skips a leading '-', so padding and grouping start after the sign.
        segmentStarts[0] = 0;
        if (chars.Length != 0 && chars[0] == '-')
        {
            segmentSkips[0] = 1;
        }
        else
        {
            segmentSkips[0] = 0;
        }
        // The closing boundary is the text length, so the last segment always ends at the end of
        // the text.
        segmentStarts[segmentStarts.Length - 1] = chars.Length;
        segmentSkips[segmentStarts.Length - 1] = 0;

        chars = ApplySegments(chars, segmentStarts, segmentSkips);

        // Optional positions are written as this character. The removal pass finds them through
        // markPositions, not by comparing character values.
        char placeholder = '\0';
        int markCount = 0;
        int[] markPositions = null;
        // Leaves room for separator placeholders too. For example, 4 optional and 2 required
        // positions give 4 + 6 / 3 = 6 slots.
        if (optionalCount > 0)
        {
            markPositions = new int[optionalCount + (optionalCount + requiredCount) / 3];
        }
        char[] buffer = null;
        int outPos = 0;
        int inPos = 0;
        int length;
        // Padding pass: each segment that has bounds gains either leading pads (right-to-left
        // segments) or trailing pads (left-to-right segments), and the boundaries of every later
        // segment shift accordingly.
        if (optionalCount + requiredCount > 0)
        {
            int[] newStarts = null;
            for (int segment = 0; segment < spanBounds.Length; segment++)
            {
                int[] bounds = spanBounds[segment];
                if (bounds != null)
                {
                    // Start and end enclose only the segment's digits, after any skipped sign.
                    int start = segmentStarts[segment] + segmentSkips[segment];
                    int end = segmentStarts[segment + 1];
                    length = end - start;
                    // Bounds are tried from the last one back, and the first whose width covers
                    // the existing digit count decides that k + 1 pads go before the digits.
                    if (styleState[segment])
                    {
                        for (int k = bounds.Length - 1; k > -1; k--)
                        {
                            int width;
                            // A negative bound is decoded back to a width, so -3 becomes 2.
                            if ((width = bounds[k]) < 0)
                            {
                                width = -width - 1;
                            }
                            if (width >= length)
                            {
                                // The buffer is allocated on the first padded segment, and the
                                // text before it is copied as is. Later segments copy only the gap
                                // since the previous one.
                                if (buffer == null)
                                {
                                    // With grouping on, room is added for separators. For example,
                                    // 6 positions reserve 6 + 1 + 5 / 3 = 8 extra characters.
                                    buffer = new char[chars.Length + (Scaler.alpm() ? (optionalCount + requiredCount + 1 + (optionalCount + requiredCount - 1) / 3) : (optionalCount + requiredCount))];
                                    Array.Copy(chars, 0, buffer, 0, start);
                                    outPos = start;
                                    newStarts = new int[segmentStarts.Length];
                                    Array.Copy(segmentStarts, 0, newStarts, 0, segmentStarts.Length);
                                }
                                else
                                {
                                    Array.Copy(chars, inPos, buffer, outPos, start - inPos);
                                    outPos += start - inPos;
                                }
                                inPos = start;
                                int separators = 0;
                                int digits = 0;

                                // Counts existing digits up to the first group separator. If more
                                // than two are found, one separator is owed and the count restarts
                                // at zero.
                                if (Scaler.alpm())
                                {
                                    int pos = inPos + digits;
                                    while (pos < end)
                                    {
                                        if (chars[pos] == groupSeparator)
                                        {
                                            break;
                                        }
                                        if (chars[pos] < '0' || chars[pos] > '9')
                                        {
                                            pos++;
                                        }
                                        else
                                        {
                                            digits++;
                                            if (digits > 2)
                                            {
                                                separators = 1;
                                                digits = 0;
                                                break;
                                            }
                                            pos++;
                                        }
                                    }
                                    // For example, k = 2 with one existing digit gives (2 + 1) / 3
                                    // = 1 separator. With "123" and k = 0, the one owed separator
                                    // is kept.
                                    separators += (k + digits) / 3;
                                }

                                // Every later boundary shifts by the number of inserted pads plus
                                // separators, so later segments still point at their digits.
                                for (int s = segment + 1; s < segmentStarts.Length; s++)
                                {
                                    newStarts[s] += k + 1 + separators;
                                }
                                // Required bounds write '0'. Optional bounds write the placeholder
                                // and record its position for removal.
                                for (int d = 0; d <= k; d++)
                                {
                                    if (bounds[d] < 0)
                                    {
                                        buffer[outPos] = placeholder;
                                        markPositions[markCount] = outPos;
                                        markCount++;
                                    }
                                    else
                                    {
                                        buffer[outPos] = '0';
                                    }
                                    outPos++;
                                    // A separator follows the pad whenever the count of digits to
                                    // its right is a multiple of three. So k = 2 over "5" yields
                                    // "0,005", and k = 0 over "123" yields "0,123". A separator
                                    // after an optional pad is itself a placeholder, so it is
                                    // removed along with that pad.
                                    if (Scaler.alpm() && separators > 0 && (k - d + digits) % 3 == 0)
                                    {
                                        if (bounds[d] < 0)
                                        {
                                            buffer[outPos] = placeholder;
                                            markPositions[markCount] = outPos;
                                            markCount++;
                                        }
                                        else
                                        {
                                            buffer[outPos] = groupSeparator;
                                        }
                                        outPos++;
                                        separators--;
                                    }
                                }
                                // The original digits follow the pads. Only the first matching
                                // bound is used.
                                Array.Copy(chars, inPos, buffer, outPos, length);
                                inPos = end;
                                outPos += length;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Bounds are tried from the first one forward. Pads go after the existing
                        // digits.
                        for (int n = 0; n < bounds.Length; n++)
                        {
                            int width;
                            if ((width = bounds[n]) < 0)
                            {
                                width = -width - 1;
                            }
                            if (width >= length)
                            {
                                if (buffer == null)
                                {
                                    buffer = new char[chars.Length + optionalCount + requiredCount];
                                    Array.Copy(chars, 0, buffer, 0, end);
                                    outPos = end;
                                    newStarts = new int[segmentStarts.Length];
                                    Array.Copy(segmentStarts, 0, newStarts, 0, segmentStarts.Length);
                                }
                                else
                                {
                                    length = end - inPos;
                                    Array.Copy(chars, inPos, buffer, outPos, length);
                                    outPos += length;
                                }
                                inPos = end;
                                // n is briefly turned into the number of pads, bounds.Length - n,
                                // to shift later boundaries, and then restored as the index of the
                                // first bound to write.
                                n = bounds.Length - n;
                                for (int s = segment + 1; s < segmentStarts.Length; s++)
                                {
                                    newStarts[s] += n;
                                }
                                n = bounds.Length - n;
                                for (; n < bounds.Length; n++)
                                {
                                    if (bounds[n] < 0)
                                    {
                                        buffer[outPos] = placeholder;
                                        markPositions[markCount] = outPos;
                                        markCount++;
                                    }
                                    else
                                    {
                                        buffer[outPos] = '0';
                                    }
                                    outPos++;
                                }
                                break;
                            }
                        }
                    }
                }
            }
            // The unpadded tail is copied, and the text is trimmed to the length actually written.
            if (buffer != null)
            {
                Array.Copy(chars, inPos, buffer, outPos, chars.Length - inPos);
                outPos += chars.Length - inPos;
                chars = new char[outPos];
                Array.Copy(buffer, 0, chars, 0, outPos);
                // The field itself is replaced, so the literal pass reads the shifted boundaries,
                // and the array persists into the next call.
                segmentStarts = newStarts;
            }
        }
        // Later steps assume the positions are in ascending order: the shift loops stop at the
        // first position at or after the insert point, and removal walks left to right.
        if (markCount > 0)
        {
            Array.Sort(markPositions, 0, markCount);
        }
        // Literal pass: template text is inserted between digit groups. It runs only if literal
        // room was reserved or wrap marks exist.
        if (totalLength > 0 || wrapPositions != null)
        {
            buffer = new char[chars.Length + totalLength];

            // The wrap positions become the initial marks. Template marks are then written into
            // them by index.
            if (wrapPositions != null)
            {
                text.SetMarks(wrapPositions);
            }

            int markIndex = 0;
            outPos = 0;
            inPos = 0;
            for (int run = 0; run < runGroups.Length; run++)
            {
                if (runGroups[run] != null)
                {
                    // Text between runs, including any skipped sign, is copied first and left
                    // unchanged.
                    int start = segmentStarts[run] + segmentSkips[run];
                    int end = segmentStarts[run + 1];
                    length = start - inPos;
                    if (length > 0)
                    {
                        Array.Copy(chars, inPos, buffer, outPos, length);
                        inPos = start;
                        outPos += length;
                    }
                    // outPos jumps ahead by breakPositions[run] plus the run's digit count, and
                    // the run is then filled backwards, taking group slices from the end of the
                    // digits.
                    if (styleState[run])
                    {
                        if (lineStarts != null)
                        {
                            markIndex = lineStarts[run] - 1;
                        }
                        outPos += breakPositions[run] + end - start;
                        inPos = end;
                        for (int j = runGroups[run].Length - 1; j > -1; j--)
                        {
                            // Copies at most the digits still left before start.
                            if ((length = Math.Min(inPos - start, groupOffsets[run][j])) > 0)
                            {
                                outPos -= length;
                                inPos -= length;
                                Array.Copy(chars, inPos, buffer, outPos, length);
                            }
                            // Each template is formatted with a constant 0.0 value. Only its text
                            // and marks are used.
                            MarkedText part = runGroups[run][j].FormatValue(context, TypeCode.Double, 0.0);
                            if (!part.IsTextEmpty())
                            {
                                char[] partChars = part.GetChars();
                                outPos -= partChars.Length;
                                Array.Copy(partChars, 0, buffer, outPos, partChars.Length);
                                // Placeholders at or after inPos move right by the inserted
                                // length, so removal still finds them.
                                if (markCount > 0)
                                {
                                    for (int p = 0; p < markCount; p++)
                                    {
                                        if (markPositions[p] >= inPos)
                                        {
                                            for (; p < markCount; p++)
                                            {
                                                markPositions[p] += partChars.Length;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                            // Marks are stored downward from lineStarts[run] - 1, matching the
                            // backward fill.
                            if ((length = part.MarkCount()) > 0)
                            {
                                for (int m = length - 1; m > -1; m--)
                                {
                                    text.SetMarkValue(markIndex, outPos + part.GetMarkOffset(m));
                                    markIndex--;
                                }
                            }
                        }
                        // Digits left before the first literal are copied last, at the front of
                        // the run.
                        if ((length = inPos - start) > 0)
                        {
                            outPos -= length;
                            inPos -= length;
                            Array.Copy(chars, inPos, buffer, outPos, length);
                        }
                        // outPos is moved past the run again and markIndex is set past this run's
                        // marks.
                        outPos += breakPositions[run] + end - start;
                        inPos = end;
                        if (lineStarts != null)
                        {
                            markIndex = lineStarts[run];
                        }
                    }
                    else
                    {
                        // Left-to-right runs alternate: a digit slice of the next width, then the
                        // template text, and marks are stored upward.
                        for (int l = 0; l < runGroups[run].Length; l++)
                        {
                            if ((length = Math.Min(end - inPos, groupOffsets[run][l])) > 0)
                            {
                                Array.Copy(chars, inPos, buffer, outPos, length);
                                outPos += length;
                                inPos += length;
                            }
                            MarkedText part = runGroups[run][l].FormatValue(context, TypeCode.Double, 0.0);
                            if ((length = part.MarkCount()) > 0)
                            {
                                for (int m = 0; m < length; m++)
                                {
                                    text.SetMarkValue(markIndex, outPos + part.GetMarkOffset(m));
                                    markIndex++;
                                }
                            }
                            if (!part.IsTextEmpty())
                            {
                                char[] partChars = part.GetChars();
                                Array.Copy(partChars, 0, buffer, outPos, partChars.Length);
                                outPos += partChars.Length;
                                if (markCount > 0)
                                {
                                    for (int p = 0; p < markCount; p++)
                                    {
                                        if (markPositions[p] >= inPos)
                                        {
                                            for (; p < markCount; p++)
                                            {
                                                markPositions[p] += partChars.Length;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Text after the last run is copied unchanged.
            length = chars.Length - inPos;
            Array.Copy(chars, inPos, buffer, outPos, length);
            chars = buffer;
        }

        // Removal pass: placeholders are deleted, and each one becomes a packed mark at its
        // position after the shift. For example, placeholders at 2 and 5 in "ab?cd?e" give "abcde"
        // with marks at 2 and 4.
        if (markCount > 0)
        {
            buffer = new char[chars.Length - markCount];
            // Wrap marks and placeholder marks are merged in offset order into one array.
            if (wrapPositions != null)
            {
                int[] marks = new int[markCount + wrapPositions.Length];

                text.SetMarks(marks);
                int target = 0;
                int source = 0;
                inPos = 0;
                outPos = 0;
                int removed = 0;
                while (removed < markCount)
                {
                    while (source < wrapPositions.Length)
                    {
                        marks[target] = wrapPositions[source];
                        int offset = text.GetMarkOffset(target);
                        // A wrap mark lying beyond the current placeholder waits. Earlier wrap
                        // marks shift left by the number of placeholders already removed.
                        if (offset > markPositions[removed])
                        {
                            break;
                        }
                        text.SetMarkValue(target, offset - removed);
                        target++;
                        source++;
                    }
                    // Copies the text up to the placeholder, and inPos steps over the placeholder.
                    length = markPositions[removed] - inPos;
                    Array.Copy(chars, inPos, buffer, outPos, length);
                    outPos += length;
                    inPos += length + 1;
                    // Each position is reduced by the number of placeholders removed before it.
                    marks[target] = MarkedText.PackMark(false, markPositions[removed] - removed, context.aymx());
                    target++;
                    removed++;
                }
                // Wrap marks after the last placeholder shift left by the full count of removed
                // placeholders.
                for (; source < wrapPositions.Length; source++)
                {
                    marks[target] = wrapPositions[source];
                    text.SetMarkValue(target, text.GetMarkOffset(target) - markCount);
                    target++;
                }
                length = chars.Length - inPos;
                Array.Copy(chars, inPos, buffer, outPos, length);
            }
            else
            {
                int[] marks = new int[markCount];

                text.SetMarks(marks);
                inPos = 0;
                outPos = 0;
                for (int removed = 0; removed < markCount; removed++)
                {
                    length = markPositions[removed] - inPos;
                    Array.Copy(chars, inPos, buffer, outPos, length);
                    outPos += length;
                    inPos += length + 1;
                    marks[removed] = MarkedText.PackMark(false, markPositions[removed] - removed, context.aymx());
                }
                length = chars.Length - inPos;
                Array.Copy(chars, inPos, buffer, outPos, length);
            }
            chars = buffer;
        }
        // The result replaces the text that the SubFormatter wrote.
        text.SetChars(FormatKind.Number, chars);
    }

    /// <summary>
    /// Must run before Prepare, Format or WriteScaled, since it builds the SubFormatter and the
    /// segment arrays they use.
    /// </summary>
    protected void Configure(LineBuilder builder, string pattern)
    {
        runGroups = builder.GetRunGroups();
        if (runGroups != null)
        {
            groupOffsets = builder.GetGroupOffsets();
            breakPositions = builder.GetBreakPositions();
            totalLength = builder.GetTotalLength();
            styleState = builder.GetStyleState();
            wrapPositions = builder.GetWrapPositions();
            lineStarts = builder.GetLineStarts();
            spanBounds = builder.GetSpanBounds();
            // Cumulative offsets become widths. For example, a left-to-right [1, 4, 6] becomes [1,
            // 3, 2], and a right-to-left [6, 4, 1] becomes [2, 3, 1].
            for (int i = 0; i < groupOffsets.Length; i++)
            {
                int[] offsets;
                if ((offsets = groupOffsets[i]) != null)
                {
                    if (styleState[i])
                    {
                        for (int j = 1; j < offsets.Length; j++)
                        {
                            offsets[j - 1] -= offsets[j];
                        }
                    }
                    else
                    {
                        for (int j = offsets.Length - 1; j > 0; j--)
                        {
                            offsets[j] -= offsets[j - 1];
                        }
                    }
                }
            }
            // Negative bounds count as optional positions and all others as required.
            if (spanBounds != null)
            {
                optionalCount = 0;
                requiredCount = 0;
                for (int i = 0; i < spanBounds.Length; i++)
                {
                    if (spanBounds[i] != null)
                    {
                        foreach (int bound in spanBounds[i])
                        {
                            if (bound < 0)
                            {
                                optionalCount++;
                            }
                            else
                            {
                                requiredCount++;
                            }
                        }
                    }
                }
            }
        }
        // One boundary per run plus a closing one. With no runs there is a single segment and two
        // boundaries.
        segmentStarts = new int[(runGroups != null ? runGroups.Length : 1) + 1];
        segmentSkips = new int[segmentStarts.Length];
        subFormatter = new SubFormatter(LocaleProvider, pattern);
    }

    /// <summary>
    /// Handles one pattern character. Pending literal text from the pending index up to index goes
    /// to the text builder first. A handled token returns -index - 2, which is -(index + 1) - 1, so
    /// a '0' at index 4 returns -6.
    /// </summary>
    protected int ParseToken(char[] pattern, int index, int end, int pending, LineBuilder builder)
    {
        switch (pattern[index])
        {
            case '0':
                if (pending < index)
                {
                    builder.GetTextBuilder().Append(pattern, pending, index - pending);
                }
                // '0' and '?' differ only in the flag passed to MarkSpanEnd; both, like '#', add
                // '#' to the output.
                builder.MarkSpanEnd(true);
                builder.FlushPendingRun();
                builder.GetOutputBuilder().Append('#');
                return -index - 2;
            case '#':
                if (pending < index)
                {
                    builder.GetTextBuilder().Append(pattern, pending, index - pending);
                }
                builder.FlushPendingRun();
                builder.GetOutputBuilder().Append('#');
                return -index - 2;
            case ',':
                // When Scaler.alpj() is non-negative, the comma is passed over as a plain index +
                // 1, with no flush and no output.
                if (Scaler.alpj() > -1)
                {
                    return index + 1;
                }

                if (pending < index)
                {
                    builder.GetTextBuilder().Append(pattern, pending, index - pending);
                }
                builder.GetOutputBuilder().Append(',');
                return -index - 2;
            case '.':
                if (pending < index)
                {
                    builder.GetTextBuilder().Append(pattern, pending, index - pending);
                }
                // The first '.' commits the line and records the output length through
                // Scaler.alpi. Any later '.' becomes a literal decimal separator in the text.
                if (Scaler.alpj() < 0)
                {
                    builder.CommitLine(true, builder.GetOutputBuilder().Length);
                    Scaler.alpi(builder.GetOutputBuilder().Length);
                    builder.GetOutputBuilder().Append('.');
                }
                else
                {
                    builder.GetTextBuilder().Append(decimalSeparator);
                }
                return -index - 2;
            case '?':
                if (pending < index)
                {
                    builder.GetTextBuilder().Append(pattern, pending, index - pending);
                }
                builder.MarkSpanEnd(false);
                builder.FlushPendingRun();
                builder.GetOutputBuilder().Append('#');
                return -index - 2;
            case '[':
                if (pending < index)
                {
                    builder.GetTextBuilder().Append(pattern, pending, index - pending);
                }
                // The bracket branch also returns the -p - 1 form, where p is the position
                // reported by aqbb.
                return -LocaleProvider.aqbb(pattern, index, end, builder.GetTextBuilder(), false) - 1;
            default:
                // All other characters are handled by zmh with the text builder.
                return zmh(pattern, index, end, pending, builder.GetTextBuilder());
        }
    }

    /// <summary>
    /// Both separators come from the Condition's brys() symbols.
    /// </summary>
    protected void LoadSymbols(Condition condition)
    {
        decimalSeparator = condition.brys().bejh();
        groupSeparator = condition.brys().beji();
    }

    /// <summary>
    /// Returns false as soon as any template formatter rejects the condition. Separators and the
    /// SubFormatter are still updated first.
    /// </summary>
    public override bool Prepare(Condition condition)
    {
        LoadSymbols(condition);
        subFormatter.Prepare(condition);
        if (runGroups != null)
        {
            for (int i = 0; i < runGroups.Length; i++)
            {
                if (runGroups[i] != null)
                {
                    foreach (TemplateFormatter formatter in runGroups[i])
                    {
                        if (!formatter.CanHandle(condition))
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
}
