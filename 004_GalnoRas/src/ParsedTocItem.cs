/*
 * Table-of-contents entry that keeps the page parser and position it was found with; ExtractText
 * hands the entry itself to that parser's ReadTocSection to get a reader over its section.
 */
using System;
using System.Diagnostics;
using System.IO;
using GalnoRas.Parser.Data;
internal sealed class ParsedTocItem : TocItem
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PdfPageParser parser;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Point position;
    public ParsedTocItem(PdfPageParser parser,Point position,int depth,string text,int? pageIndex):base(depth,text,pageIndex)
    {
        // Both parser and position are required, because ExtractText and GetPosition use them
        // without further checks.
        if(parser==null)
        {
            throw new ArgumentNullException("parser");
        }

        if(position==null)
        {
            throw new ArgumentNullException("position");
        }

        this.parser=parser;
        this.position=position;
    }

    public Point GetPosition()
    {
        return position;
    }

    public override TextReader ExtractText()
    {
        return parser.ReadTocSection(this);
    }
}
