/*
 * Removes escape backslashes from a string or from a sequence of element characters, and can also
 * drop delimiter characters at the first or last input position. Both passes share two flags.
 * escapeNext flips on each backslash, so the character after a backslash is taken literally.
 * inQuotes turns on at the first appended character unless IsSuppressed returns true. The options
 * decide whether backslashes are dropped, dropped only before any output, and whether edge
 * delimiters are stripped or preserved. Output builders are created on the first append, so input
 * that yields nothing returns an empty result.
 */
using System.Text;

internal class BackslashEscaper
{
    /// <summary>
    /// True right after an unpaired backslash. It is not reset between calls, so a reused instance
    /// carries it into the next input.
    /// </summary>
    private bool escapeNext;
    private bool inQuotes;

    private readonly EscapeOptions options;

    internal BackslashEscaper(EscapeOptions options)
    {
        this.options = options;
    }

    /// <summary>
    /// Ranges that FieldRules treats as a field end come back unchanged. Otherwise a fresh escaper,
    /// whose options come from flag, does the work.
    /// </summary>
    internal static string EscapeString(string text, NodeRange range, bool flag)
    {
        if (FieldRules.IsFieldEndRange(range))
            return text;

        BackslashEscaper escaper = new BackslashEscaper(OptionsFactory.cqpr(EscapeOptions.None, flag));

        return escaper.ProcessString(text, false, false);
    }

    internal static TextContent EscapeText(TextContent text, NodeRange range, bool flag)
    {
        if (FieldRules.IsFieldEndRange(range))
            return text;

        BackslashEscaper escaper = new BackslashEscaper(OptionsFactory.cqpr(EscapeOptions.None, flag));

        return escaper.ProcessText(text, false, false);
    }

    internal string ProcessString(string text, bool raw, bool preserve)
    {
        StringBuilder result = null;

        int length = text.Length;
        for (var i = 0; i < length; i++)
        {
            var c = text[i];

            // With raw set, backslashes are ordinary characters and ShouldSkipChar keeps every
            // character.
            if (c == '\\' && !raw)
            {
                if (ShouldKeepBackslash())
                    result = AppendChar(result, c, i);

                // Toggling leaves the state clear after a doubled backslash. With backslashes
                // dropped, the input a, \, \, b gives a\b: the first backslash is dropped and the
                // second, being escaped, is kept.
                SetEscapeState(!EscapeNext());
            }
            else if (!ShouldSkipChar(c, i, length, raw, preserve))
            {
                result = AppendChar(result, c, i);
                SetEscapeState(false);
            }
        }

        return result == null ? string.Empty : result.ToString();
    }

    /// <summary>
    /// Returns node text without escape symbols.
    /// </summary>
    private TextContent ProcessText(TextContent text, bool raw, bool preserve)
    {
        TextSequenceBuilder builder = null;
        var length = text.anue();

        for (var i = 0; i < length; i++)
        {
            ElementCharacter character = text.bqxe(i);

            if (character.crfl() == '\\' && !raw)
            {
                if (ShouldKeepBackslash())
                    builder = AppendElement(builder, character, i);

                SetEscapeState(!EscapeNext());
            }
            else if (!ShouldSkipChar(character.crfl(), i, length, raw, preserve))
            {
                builder = AppendElement(builder, character, i);
                SetEscapeState(false);
            }
        }

        return builder == null ? TextContent.bqwy : builder.ToList();
    }

    /// <summary>
    /// An escaped backslash is always kept. An unescaped one is dropped when the options drop
    /// backslashes, or, with leading dropping on, while nothing has been output yet.
    /// </summary>
    private bool ShouldKeepBackslash()
    {
        if (EscapeNext())
            return true;
        if (DropsBackslashes())
            return false;
        if (!InQuotes() && DropsLeadingBackslashes())
            return false;

        return true;
    }

    /// <summary>
    /// Returns true only for an edge delimiter. Raw mode, preserve together with the preserve
    /// option, and an escaped character while backslashes are dropped all keep the character.
    /// </summary>
    private bool ShouldSkipChar(char character, int pos, int length, bool raw, bool preserve)
    {
        if (DropsBackslashes() && EscapeNext())
            return false;

        if (raw)
            return false;

        if (preserve && PreservesDelimiters())
            return false;

        return IsEdgeDelimiter(character, pos, length);
    }

    protected virtual StringBuilder AppendChar(StringBuilder result, char c, int pos)
    {
        if (result == null)
            result = new StringBuilder();

        MarkOutput();

        return result.Append(c);
    }

    protected virtual TextSequenceBuilder AppendElement(TextSequenceBuilder result, ElementCharacter c, int pos)
    {
        if (result == null)
            result = new TextSequenceBuilder();

        MarkOutput();

        return result.AddNode(c);
    }

    protected void MarkOutput()
    {
        if (InQuotes())
            return;

        if (IsSuppressed())
            return;

        SetInQuotes(true);
    }

    protected virtual bool IsSuppressed()
    {
        return false;
    }

    private bool IsEdgeDelimiter(char character, int pos, int length)
    {
        if (!StripsEdgeDelimiters())
            return false;

        // Positions are input indexes, not output indexes, so a one-character input counts as both
        // edges.
        if (pos != 0 && pos != length - 1)
            return false;

        return FieldResultReader.IsDelimiterChar(character);
    }

    protected bool EscapeNext()
    {
        return escapeNext;
    }

    protected void SetEscapeState(bool value)
    {
        escapeNext = value;
    }

    protected bool InQuotes()
    {
        return inQuotes;
    }

    protected void SetInQuotes(bool value)
    {
        inQuotes = value;
    }

    private bool PreservesDelimiters()
    {
        return OptionsFactory.cqpu(options);
    }

    private bool StripsEdgeDelimiters()
    {
        return OptionsFactory.cqps(options);
    }

    private bool DropsBackslashes()
    {
        return OptionsFactory.cqpq(options);
    }

    private bool DropsLeadingBackslashes()
    {
        return OptionsFactory.cqpw(options);
    }
}
