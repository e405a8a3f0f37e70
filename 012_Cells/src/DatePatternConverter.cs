/// <summary>
/// Rewrites one date format token at a time between two letter schemes. ConsumeText turns é, ó, H,
/// N, P and M into y, h, M, d, m and s, and ConsumeEscaped maps y, d, h, m and s back the other
/// way. Letters that the target scheme would misread are escaped with a backslash, and any other
/// character goes to CharScanner.AppendOther. Each branch copies pending text, writes its
/// replacement, sets formatProvider.currentState and returns a negative position. The expectMinute
/// field carries context between ConsumeEscaped calls, so a run of m letters can be read as minutes
/// after an hour or seconds letter.
/// </summary>
internal sealed class DatePatternConverter : TokenMatcher
{
    private bool expectMinute;

    public override int ConsumeText(char[] formatString, int start, int end, int lastCommittedPos, System.Text.StringBuilder currentFormat, ConverterState formatProvider)
    {
        char c = formatString[start];
        switch (c)
        {
            case 'é':
                // Text between the last committed position and this token is copied first so the
                // output keeps input order; for "ab N" with lastCommittedPos 0 and start 3, "ab "
                // is appended before the 'd'.
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('y');
                formatProvider.currentState = 17;
                // The negative return -start - 2 equals -(start + 1) - 1, the same form the m-run
                // branch of ConsumeEscaped uses once start is past its run, so both mark the
                // position just after the consumed characters.
                return -start - 2;
            case 'ó':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('h');
                formatProvider.currentState = 25;
                return -start - 2;
            case 'H':
            case 'h':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('M');
                formatProvider.currentState = 18;
                return -start - 2;
            case 'N':
            case 'n':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('d');
                formatProvider.currentState = 19;
                return -start - 2;
            case 'P':
            case 'p':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('m');
                formatProvider.currentState = 26;
                return -start - 2;
            case 'M':
            case 'm':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('s');
                formatProvider.currentState = 27;
                return -start - 2;
            // These letters are specifiers in the output scheme, so a literal one is written as a
            // backslash followed by the same character; 'd' becomes \d.
            case 'D':
            case 'S':
            case 'Y':
            case 'd':
            case 's':
            case 'y':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('\\');
                currentFormat.Append(formatString[start]);
                formatProvider.currentState = 48;
                return -start - 2;
        }

        // Characters with no mapping here are left to CharScanner.AppendOther, and its result is
        // returned as is.
        return CharScanner.AppendOther(formatString, start, end, lastCommittedPos, currentFormat);
    }

    public override int ConsumeEscaped(char[] formatString, int start, int end, int lastCommittedPos, System.Text.StringBuilder currentFormat, ConverterState formatProvider)
    {
        char c = formatString[start];
        switch (c)
        {
            // This is the inverse of ConsumeText: y becomes é, d becomes n, h becomes ó and s
            // becomes m; m runs are handled separately below.
            case 'Y':
            case 'y':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('é');
                formatProvider.currentState = 17;
                return -start - 2;
            case 'D':
            case 'd':
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('n');
                formatProvider.currentState = 19;
                return -start - 2;
            case 'H':
            case 'h':
                // An hour letter sets expectMinute, so the next short m run is written as 'p',
                // which ConsumeText reads back as m (minutes), and not as 'h', which it reads back
                // as M (month).
                this.expectMinute = true;
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('ó');
                formatProvider.currentState = 25;
                return -start - 2;
            case 'M':
            case 'm':
                {
                    if (lastCommittedPos < start)
                    {
                        currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                    }

                    // Counts the whole run of m or M. OR-ing with 0x20 sets the ASCII lowercase
                    // bit, so 'M' (77) becomes 109, the code of 'm'.
                    int num = start;
                    start++;
                    while (start < end && (formatString[start] | 0x20) == 109)
                    {
                        start++;
                    }

                    num = start - num;
                    // A run of three or more is always a month and is copied as that many 'h'
                    // letters, so "mmmm" gives "hhhh"; this path leaves expectMinute untouched,
                    // and start already points past the run.
                    if (num > 2)
                    {
                        currentFormat.Append(new string('h', num));
                        formatProvider.currentState = 18;
                        return -start - 1;
                    }

                    char c2 = 'h';
                    formatProvider.currentState = 18;
                    // After an hour or seconds letter, a run of one or two m letters is a minute,
                    // and the expectMinute flag is used up.
                    if (this.expectMinute)
                    {
                        c2 = 'p';
                        formatProvider.currentState = 26;
                        this.expectMinute = false;
                    }
                    else
                    {
                        // Without that context the code scans ahead. The first D, H, Y, d, h or y
                        // keeps the month reading, and an S or s found first turns it into
                        // minutes. Other characters, including further m letters, are skipped. For
                        // "mm:ss" the scan reaches 's' and writes "pp"; for "mm/dd" it stops at
                        // 'd' and writes "hh".
                        for (int i = start; i < end; i++)
                        {
                            switch (formatString[i])
                            {
                                case 'D':
                                case 'H':
                                case 'Y':
                                case 'd':
                                case 'h':
                                case 'y':
                                    break;
                                default:
                                    continue;
                                case 'S':
                                case 's':
                                    c2 = 'p';
                                    formatProvider.currentState = 26;
                                    this.expectMinute = false;
                                    break;
                            }

                            break;
                        }
                    }

                    currentFormat.Append(c2);
                    // The run length is kept, so "m" yields one letter and "mm" two.
                    if (num > 1)
                    {
                        currentFormat.Append(c2);
                    }

                    return -start - 1;
                }
            case 'S':
            case 's':
                // A seconds letter also sets expectMinute, so an m run that follows it, as in "ss
                // mm", is read as minutes.
                this.expectMinute = true;
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('m');
                formatProvider.currentState = 27;
                return -start - 2;
            case 'N':
            case 'P':
            case 'n':
            case 'p':
            case 'é':
            case 'ó':
                // These letters are specifiers in the converted scheme, so literal ones are
                // escaped with a backslash.
                if (lastCommittedPos < start)
                {
                    currentFormat.Append(formatString, lastCommittedPos, start - lastCommittedPos);
                }

                currentFormat.Append('\\');
                currentFormat.Append(formatString[start]);
                formatProvider.currentState = 48;
                return -start - 2;
        }

        return CharScanner.AppendOther(formatString, start, end, lastCommittedPos, currentFormat);
    }
}
