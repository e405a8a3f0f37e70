/*
 * Returns the text of one PDF page, or of every page, as successive lines through LineTextReader.
 * TryAdvance first drains the current page's reader. When it runs out, it extracts the next page's
 * text into a memory stream and opens a new reader on it. Each line has its trailing whitespace
 * trimmed before SetText. Dispose closes the current reader and releases the extractor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using DraneZo.Facades;

internal sealed class PdfPageTextReader : LineTextReader
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Encoding _encoding;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IntRangeEnumerator _pages;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PdfExtractor _extractor;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private System.IO.TextReader _reader;

    public PdfPageTextReader(PdfExtractor extractor, Encoding encoding, int? page)
    {
        _encoding = encoding;
        _extractor = extractor;
        _reader = null;
        // The page argument is zero-based: page 2 gives bounds 3 and 3, and null gives 1 to
        // Document.Pages.Count.
        _pages = new IntRangeEnumerator(!page.HasValue ? 1 : page.Value + 1, !page.HasValue ? extractor.Document.Pages.Count : page.Value + 1);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }

            _extractor = null;
        }

        base.Dispose(disposing);
    }

    protected override bool TryAdvance()
    {
        if (ReadNextLine())
        {
            return true;
        }

        while(_pages.MoveNext())
        {
            MemoryStream pageTextStream = new MemoryStream();

            // Sets start and end to the same page, so each extraction pass covers exactly one
            // page.
            _extractor.StartPage = (int)_pages.Current;
            _extractor.EndPage = (int)_pages.Current;
            _extractor.ExtractTextMode = 0;
            _extractor.ExtractText(_encoding);
            _extractor.GetText(pageTextStream);

            pageTextStream.Position = 0;

            // An empty page re-enters TryAdvance. The exhausted current reader returns no line, so
            // the loop moves on to the following page.
            if (pageTextStream.Length == 0)
            {
                return this.TryAdvance();
            }

            // Disposes the previous page's reader before it is replaced.
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }

            // The extracted text is read back as UTF-16 (Encoding.Unicode), whatever encoding was
            // passed to ExtractText.
            this._reader = new StreamReader(pageTextStream, Encoding.Unicode);

            return ReadNextLine();

        }

        return false;
    }

    private bool ReadNextLine()
    {
        string nextLine = null;

        if (_reader != null)
        {
            nextLine = _reader.ReadLine();
        }

        if (nextLine == null)
        {
            return false;
        }

        // TrimEnd with an empty array removes trailing whitespace characters.
        SetText(nextLine.TrimEnd(Array.Empty<char>()));

        return true;
    }
}
