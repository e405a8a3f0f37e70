/*
 * Feeds the base line reader one line at a time from the pages of a TextLines source, either a
 * single requested page or each page from 0 to GetCount() - 1 in order. Each page's text is
 * wrapped in a StringReader that LoadNext drains before moving to the next page.
 */
using System;
using System.IO;

/// <summary>
/// Provides access to lines of output file.
/// </summary>
internal sealed class LineSplitEnumerator : LineTextReader
{
    private readonly IntRangeEnumerator _pages;
    private readonly TextLines _conv;
    private TextReader _text;

    public LineSplitEnumerator(TextLines conv, int? page)
    {
        _conv = conv;
        _text = null;
        // With page = 3 the range is 3..3; with null and 5 pages it is 0..4.
        _pages = new IntRangeEnumerator(
            page ?? 0,
            page ?? (conv.GetCount() - 1)
        );
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (_text != null)
            {
                _text.Dispose();
                _text = null;
            }
        }
        base.Dispose(disposing);
    }

    protected override bool LoadNext()
    {
        // Continue reading current page...
        if (MoveNextCurrentPage())
            return true;

        // Start next page...
        if (!_pages.MoveNext())
            return false;

        string input = _conv[_pages.Current.Value];
        // An empty or null page becomes a single newline, so it still yields one empty line
        // instead of being skipped.
        if (string.IsNullOrEmpty(input))
            input = Environment.NewLine;

        if (_text != null)
            _text.Dispose();
        _text = new StringReader(input);
        return MoveNextCurrentPage();
    }

    private bool MoveNextCurrentPage()
    {
        string line = null;
        if (_text != null)
            line = _text.ReadLine();
        if (line == null)
            return false;
        // Only trailing whitespace is removed before the line reaches the base class; leading
        // indentation is kept.
        Initialize(line.TrimEnd());
        return true;
    }
}
