/*
 * An abstract TextReader that reads one page or a run of pages as a single stream. The constructor
 * picks either the single page given by pageIndex or every page from 0 to Count-1. Peek, Read and
 * ReadLine take from the current page reader; when it reports the end, they drop it and call
 * themselves again to move to the next page, and they stop at the last page. The base
 * MoveToNextPage only disposes the old reader and advances the range. Subclasses must call
 * OpenPage whenever they report a new page, because the read methods then use textReader straight
 * away.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GalnoRas.Parser.Options;

internal abstract class PagedTextReader : TextReader
{
    private readonly FormattedTextOptions options;
    private readonly IntRangeEnumerator pageEnumerator;
    private readonly IList<string> pageText;
    private TextReader textReader;

    protected PagedTextReader(int? pageIndex, IList<string> pageText, FormattedTextOptions options)
    {
        if ( pageIndex != null )
        {
            if ( pageIndex < 0 || pageIndex >= pageText.Count )
                throw new ArgumentOutOfRangeException( "pageIndex" );
        }

        this.options = options;
        this.pageText = pageText;
        // With pageIndex 2 the range is 2..2; with no index and five pages it is 0..4.
        this.pageEnumerator = new IntRangeEnumerator( pageIndex ?? 0, pageIndex ?? pageText.Count - 1 );
        this.textReader = null;
    }

    /// <summary>
    /// This is valid only after the first page move, because Current has a value only from then on.
    /// </summary>
    public string CurrentPageText() => this.pageText[this.pageEnumerator.Current.Value];

    public override int Peek()
    {
        if ( this.textReader == null )
        {
            if ( !this.MoveToNextPage() )
                return -1;
        }

        int c = this.textReader.Peek();
        // Peek returns -1 only after every remaining page has been tried, so one reader can be
        // skipped over several empty pages.
        if ( c == -1 )
        {
            this.textReader = null;
            return this.Peek();
        }

        return c;
    }

    public override int Read()
    {
        if ( this.textReader == null )
        {
            if ( !this.MoveToNextPage() )
                return -1;
        }

        int c = this.textReader.Read();
        if ( c == -1 )
        {
            this.textReader = null;
            return this.Read();
        }

        return c;
    }

    public override string ReadLine()
    {
        if ( this.textReader == null )
        {
            if ( !this.MoveToNextPage() )
                return null;
        }

        // A line never spans a page break: the last line of a page is returned on its own before
        // the next page is opened.
        string s = this.textReader.ReadLine();
        if ( s == null )
        {
            this.textReader = null;
            return this.ReadLine();
        }

        return s;
    }

    /// <summary>
    /// Only the open page reader is released; the page list and options stay with their owners.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if ( disposing && this.textReader != null )
        {
            this.textReader.Dispose();
            this.textReader = null;
        }
        base.Dispose( disposing );
    }

    protected virtual bool MoveToNextPage()
    {
        if ( this.textReader != null )
        {
            this.textReader.Dispose();
            this.textReader = null;
        }

        if ( !this.pageEnumerator.MoveNext() )
            return false;

        return true;
    }

    protected void OpenPage(DocumentParserBase parser)
    {
        // With no options the parser's plain text is used, and otherwise its formatted text.
        this.textReader = this.options == null ? parser.GetText( null, null ) : parser.GetFormattedText( null, this.options );
    }
}
