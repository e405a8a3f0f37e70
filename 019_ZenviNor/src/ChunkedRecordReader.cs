/*
 * Parses a block of fixed-column text records in two phases, reading lines one at a time from
 * RecordSource into Key. First it consumes lines flagged 'D' in column 72. Each pair of such lines
 * is joined into a 136-character entry, which ParseDirectory cuts into seventeen 8-character
 * fields and which is stored under the sequence number in columns 73–79. Then it consumes lines
 * flagged 'P', joining the data columns of consecutive lines that share a pointer and splitting
 * the result with SplitFields. A FormatException in either phase is written to the trace, which
 * the TRACE define keeps compiled, and ReadBody returns false.
 */
#define TRACE

/// <summary>
/// Reads directory and parameter records of fixed-column files.
/// </summary>
internal sealed partial class ChunkedRecordReader : RecordReaderBase2
{
    protected override bool ReadBody()
    {
        int sequence = 0;
        string entry = null;
        // Key already holds the current line on entry; if it is not a 'D' record, nothing is read
        // and the method reports failure.
        if (Key[72] != 'D')
        {
            return false;
        }

        bool failed = false;
        bool first = true;
        try
        {
            while (true)
            {
                // The first pass uses the line already in Key; later passes read the next line.
                if (!first)
                {
                    Key = RecordSource.ReadLine();
                }

                first = false;
                if (Key[72] == 'D')
                {
                    sequence = System.Convert.ToInt32(Key.Substring(73, 7));
                    // An entry is the first 72 columns of one line plus columns 8–71 of the next,
                    // 72 + 64 = 136 characters, the exact length ParseDirectory requires.
                    entry = Key.Substring(0, 72);
                    Key = RecordSource.ReadLine();
                    entry += Key.Substring(8, 64);
                    ColumnsByIndex.Add(sequence, (ContextScope)ParseDirectory(entry));
                    // If the second line of a pair is not flagged 'D', the loop ends with that
                    // line still in Key for the parameter phase.
                    if (Key[72] == 'D')
                    {
                        continue;
                    }

                    break;
                }

                // A freshly read line that is not flagged 'D' also ends the phase and stays in
                // Key.
                break;
            }
        }
        catch (System.FormatException ex)
        {
            System.Diagnostics.Trace.WriteLine(ResourceStrings2.GetString(-923466711) + System.Environment.NewLine + Key + System.Environment.NewLine + ex.ToString());
            failed = true;
        }

        if (failed)
        {
            return false;
        }

        try
        {
            do
            {
                if (Key[72] != 'P')
                {
                    break;
                }

                // Columns 65–71 hold the directory pointer; the text form is kept to spot
                // continuation lines, and the numeric form is the key for the fallback map.
                string pointer = Key.Substring(65, 7);
                int directoryPointer = System.Convert.ToInt32(pointer);
                sequence = System.Convert.ToInt32(Key.Substring(73, 7));
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                // Only columns 0–63 carry parameter data; the remaining columns hold pointer, flag
                // and sequence.
                builder.Append(Key, 0, 64);
                // Continuation lines repeat the pointer text. For example, two lines with pointer
                // 0000001 followed by one with 0000003 give a 128-character parameter string, and
                // the 0000003 line stays in Key for the next outer pass.
                while (true)
                {
                    Key = RecordSource.ReadLine();
                    if (pointer != Key.Substring(65, 7))
                    {
                        break;
                    }

                    builder.Append(Key, 0, 64);
                }

                ContextScope record = ParseParameters(builder.ToString());
                // The same parsed record is stored under the sequence number of its first line and
                // also under its directory pointer.
                ColumnsBySequence.Add(sequence, record);
                ColumnsFallback.Add(directoryPointer, record);
            }
            while (Key[72] == 'P');
        }
        catch (System.FormatException ex)
        {
            System.Diagnostics.Trace.WriteLine(ResourceStrings2.GetString(-923466292) + System.Environment.NewLine + Key + System.Environment.NewLine + ex.ToString());
            failed = true;
        }

        if (failed)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Splits the data into fields. A token containing the marker string gets the record delimiter
    /// appended and is re-read with TextUtilities.ReadField. Tokens that come back null are
    /// dropped, and all others are trimmed before being added.
    /// </summary>
    private IStringLookup2 ParseParameters(string data)
    {
        if (data == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923466387), ResourceStrings2.GetString(-923466382));
        }

        StringList list = new StringList();
        foreach (string token in SplitFields(data, Record.GetParameterDelimiter(), Record.GetRecordDelimiter()))
        {
            string field = token;
            if (field.Contains(ResourceStrings2.GetString(-923394467)))
            {
                field += Record.GetRecordDelimiter().ToString();
                field = TextUtilities.ReadField(ref field, Record);
            }

            if (field != null)
            {
                list.AddItem(field.Trim());
            }
        }

        return list;
    }

    /// <summary>
    /// Splits text with a small state machine. Fields are emitted only when a parameter or record
    /// delimiter is met. After the record delimiter the remaining text is buffered but never
    /// returned, and text with no final delimiter loses its last field. Digits followed by 'H' give
    /// a count of characters to copy verbatim, delimiters included.
    /// </summary>
    private static string[] SplitFields(string text, char parameterDelimiter, char recordDelimiter)
    {
        ParseState state = ParseState.Start;
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        int length = 0;
        System.Collections.Generic.List<string> fields = new System.Collections.Generic.List<string>();
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (state == ParseState.Hollerith)
            {
                // Once the counted characters are buffered, the current character is taken as the
                // delimiter after them. For example, with ',' and ';' as delimiters, "3HA,C;"
                // yields "A,C" and then ends on ';'.
                if (builder.Length == length)
                {
                    fields.Add(builder.ToString());
                    builder.Length = 0;
                    if (ch == parameterDelimiter)
                    {
                        state = ParseState.Field;
                    }
                    else if (ch == recordDelimiter)
                    {
                        state = ParseState.Terminated;
                    }
                }
                else
                {
                    builder.Append(ch);
                }
            }
            else if (state == ParseState.Terminated)
            {
                builder.Append(ch);
            }
            else if (ch == parameterDelimiter)
            {
                // Only the first field, still in Start state, is parsed as an integer and
                // re-formatted, so " +12" becomes "12". An empty or non-numeric first field throws
                // FormatException.
                if (state == ParseState.Start)
                {
                    fields.Add(ParseInt(builder.ToString(), System.Globalization.NumberStyles.Integer).ToString());
                }
                else
                {
                    fields.Add(builder.ToString());
                }

                state = ParseState.Field;
                builder.Length = 0;
            }
            else if (ch == recordDelimiter)
            {
                if (state == ParseState.Start)
                {
                    fields.Add(ParseInt(builder.ToString(), System.Globalization.NumberStyles.Integer).ToString());
                }
                else
                {
                    fields.Add(builder.ToString());
                }

                state = ParseState.Terminated;
                builder.Length = 0;
            }
            else if (ch == 'H')
            {
                // The buffered text before 'H' must be an integer, so an 'H' inside an ordinary
                // field throws FormatException, which ReadBody catches.
                length = ParseInt(builder.ToString(), System.Globalization.NumberStyles.Integer);
                builder.Length = 0;
                state = ParseState.Hollerith;
            }
            else
            {
                builder.Append(ch);
            }
        }

        return fields.ToArray();
    }

    public static int ParseInt(string value, System.Globalization.NumberStyles styles)
    {
        // Parsing uses the invariant culture, so the result does not depend on the thread's
        // culture settings.
        return int.Parse(value, styles, System.Globalization.CultureInfo.InvariantCulture);
    }

    private IStringLookup2 ParseDirectory(string entry)
    {
        if (entry == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923466472), ResourceStrings2.GetString(-923466003));
        }

        // Exactly 136 characters are required so that the seventeen 8-character slices below cover
        // the entry with no remainder.
        if (entry.Length != 136)
        {
            throw new System.ArgumentException(
                ResourceStrings2.GetString(-923466094),
                ResourceStrings2.GetString(-923466131) + entry.Length.ToString() + ResourceStrings2.GetString(-923465762) + 136.ToString());
        }

        StringList list = new StringList();
        for (int i = 0; i < 17; i++)
        {
            // Fields are kept untrimmed, padding included.
            list.AddItem(entry.Substring(i * 8, 8));
        }

        return list;
    }
}
