/*
 * Holds lookup tables that map small integer token ids to the display names used for HTML
 * highlighting, together with a reader that splits a string into tokens at a chosen delimiter
 * character. The reader walks the string one character at a time. It keeps a cursor between calls,
 * so repeated ReadToken calls return the tokens in order until HasMoreTokens turns false. Double
 * quotes group text that contains the delimiter, and a backslash outside quotes escapes the next
 * character. Some characters read inside quotes or after an escape are written back with a
 * backslash in front.
 */
using System;
using System.Collections.Generic;

#region HtmlTokenNameTables

/// <summary>
/// Token name tables for html highlighting.
/// </summary>
internal static class HtmlTokenNameTables
{
    #region Tags

    /// <summary>
    /// Keys start at 1, and several ids share the same name. Lookups give display strings only, so
    /// each table must stay in step with whatever produces its ids.
    /// </summary>
    public static readonly Dictionary<Int32, String> ScriptTokenNames = new Dictionary<int, string>()
    {
        { 1, "HTML Server-Side Script" },
        { 2, "HTML Comment" },
        { 3, "HTML Server-Side Script" },
    };

    public static readonly Dictionary<Int32, String> HtmlTokenNames = new Dictionary<int, string>()
    {
        { 1, "HTML Server-Side Script" },
        { 2, "Html Tag Delimiter" },
        { 3, "HTML Element ScopeName" },
        { 4, "HTML Attribute ScopeName" },
        { 5, "HTML Operator" },
        { 6, "HTML Attribute Value" },
        { 7, "HTML Server-Side Script" },
    };

    public static readonly Dictionary<Int32, String> CompactHtmlTokenNames = new Dictionary<int, string>()
    {
        { 1, "Html Tag Delimiter" },
        { 2, "HTML Element ScopeName" },
        { 3, "HTML Attribute ScopeName" },
        { 4, "HTML Attribute Value" },
        { 5, "Html Tag Delimiter" }
    };        

    public static readonly Dictionary<Int32, String> HtmlAttributeTokenNames = new Dictionary<int, string>()
    {
        { 1, "Html Tag Delimiter" },
        { 2, "HTML Element ScopeName" },
        { 3, "Html Tag Delimiter" },
        { 4, "HTML Element ScopeName" },
        { 5, "HTML Attribute ScopeName" },
        { 6, "HTML Operator" },
        { 7, "HTML Attribute Value" },
        { 8, "HTML Attribute ScopeName" },
        { 9, "HTML Operator" },
        { 10, "HTML Attribute Value" },
        { 11, "HTML Attribute ScopeName" },
        { 12, "HTML Operator" },
        { 13, "HTML Attribute Value" },
        { 14, "HTML Attribute ScopeName" },
        { 15, "Html Tag Delimiter" },
    };

    #endregion
}

#endregion

#region DelimitedTokenReader

/// <summary>
/// Reads delimited tokens from a string.
/// </summary>
internal sealed class DelimitedTokenReader
{
    #region Members

    private string _tag;
    /// <summary>
    /// Index of the delimiter that ended the last token, or the string length once the end is
    /// reached. It starts at -1 so that the first token begins at index 0.
    /// </summary>
    private int _itr;
    private char delim;
    /// <summary>
    /// One builder is reused for every token and cleared at the start of each ReadToken call, so
    /// the reader is not meant to be shared across threads.
    /// </summary>
    private System.Text.StringBuilder sb = new System.Text.StringBuilder();

    #endregion

    #region Constructor

    public DelimitedTokenReader(String s, char delim)
    {
        _tag = s;
        _itr = -1;
        this.delim = delim;
    }

    /// <summary>
    /// An empty string still reports one token: the first ReadToken returns "" and moves the cursor
    /// to 0. A string ending in the delimiter, such as "a,", likewise gives a final "" after "a".
    /// </summary>
    public Boolean HasMoreTokens()
    {
        return _itr != _tag.Length;
    }

    #endregion

    #region methods

    /// <summary>
    /// For the string a,"b,c",d with ',' as the delimiter, successive calls return "a" (cursor 1),
    /// "b,c" (cursor 7) and "d" (cursor 9, the end). After that HasMoreTokens is false and
    /// ReadToken returns null.
    /// </summary>
    public string ReadToken()
    {
        if (_itr == _tag.Length)
            return null;
        int start = _itr + 1;
        bool insideQuote = false;
        bool isEscaped = false;

        sb.Remove(0, sb.Length);

        for (; start != _tag.Length; start++)
        {
            char current = _tag[start];
            // The quote characters themselves are never copied; they only toggle quoting. An
            // escaped quote (\") is copied as a literal quote and does not toggle.
            if (current == '\"')
            {
                if (!isEscaped)
                {
                    insideQuote = !insideQuote;
                }
                else
                {
                    sb.Append(current);
                    isEscaped = false;
                }
                continue;
            }
            // Inside quotes this branch comes before the backslash check, so a backslash in quoted
            // text is copied as it is. A quote that follows it still closes the quoted part.
            if (isEscaped || insideQuote)
            {
                // A '#' that comes straight after '=' gets a backslash in front, so "=#" inside
                // quotes becomes "=\#" in the token.
                if (current == '#' && sb.Length > 0 && sb[sb.Length - 1] == '=')
                {
                    sb.Append('\\');
                }
                else if (current == '+' && this.delim != '+')
                {
                    // A quoted or escaped '+' is written as "\+" unless '+' is itself the
                    // delimiter.
                    sb.Append('\\');
                }
                sb.Append(current);
                isEscaped = false;
            }
            else if (current == '\\')
            {
                // The backslash is dropped and only the next character is kept, so an escaped
                // delimiter becomes part of the token instead of ending it.
                isEscaped = true;
                continue;
            }
            else if (current == this.delim)
            {
                break;
            }
            else
            {
                sb.Append(current);
            }
        }
        // After a break, start points at the delimiter, so the next call skips it. When the loop
        // runs to the end, start equals the length, which ends reading.
        _itr = start;
        // Trimming removes whitespace around the delimiters, and also any leading or trailing
        // spaces inside quotes.
        return sb.ToString().Trim();
    }

    #endregion
}
#endregion
