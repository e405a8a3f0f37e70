abstract class TextFormatterBase : ContentReaderBase<TextRun>
{
    public string FormatWith(string input, ParserSettings2 removeFlags)
    {
        return ProcessTarget(new TextRun(input), removeFlags);
    }

    /// <summary>
    /// Joins the non-empty input strings into a single text run and formats it.
    /// </summary>
    public string FormatAll(string[] strings)
    {
        // The first element is always the head, even when empty, and null becomes an empty string.
        // Later null or empty elements are skipped.
        if (strings == null || strings.Length == 0)
            return string.Empty;

        TextRun result = new TextRun(strings[0] ?? string.Empty);
        var prev = result;
        for (var i = 1; i < strings.Length; i++)
        {
            if (string.IsNullOrEmpty(strings[i]))
                continue;
            // prev follows the tail so appends chain in order, while result keeps the head that is
            // formatted.
            prev = prev.Append(strings[i]);
        }

        return ProcessTarget(result, ParserSettings2.Empty);
    }
}
