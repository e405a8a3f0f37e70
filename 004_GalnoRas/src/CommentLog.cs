/*
 * Collects "Property: …, Comment: …" strings, but only while enabled. The flag starts false, so
 * nothing is recorded until Reset is called; Reset enables recording and clears earlier messages.
 * Disable stops recording but keeps what was already logged.
 */
using System.Collections.Generic;
using System.Globalization;

sealed class CommentLog
{
    private readonly List<string> _queryParserWarnings;
    private bool _useQueryParserCache;


    public CommentLog()
    {
        _queryParserWarnings = new List<string>();
    }

    internal bool IsEnabled() => _useQueryParserCache;

    private void UseQueryParserCache(bool value)
    {
        _useQueryParserCache = value;
    }

    internal void Reset()
    {
        UseQueryParserCache(true);

        _queryParserWarnings.Clear();
    }

    internal void Disable()
    {
        UseQueryParserCache(false);
    }

    internal bool HasMessages() => _queryParserWarnings.Count > 0;

    internal void LogComment(string property, string comment)
    {
        if (!IsEnabled())
        {
            return;
        }

        _queryParserWarnings.Add(string.Format(CultureInfo.InvariantCulture, "Property: {0}, Comment: {1}", property, comment));
    }
}
