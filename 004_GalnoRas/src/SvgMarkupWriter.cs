/*
 * Abstract base for writers that emit SVG markup into an in-memory buffer; it declares visit and
 * leave hooks that subclasses implement for each node type. BeginElement and EndElement wrap
 * hyperlink nodes with Warn("a") and WarnEmpty calls. A stack of open links makes sure only the
 * matching link is closed. FlushBuffer rewinds the buffer, hands it to the repository and closes
 * it, and Dispose releases the buffer while it is still held.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal abstract class SvgMarkupWriter : SignatureHandlerBase, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MemoryStream _stream;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly MarkupWriter _writer;

    [MarkerAttribute2(true)]
    internal abstract void Visit(SizeDescriptor node);
    [MarkerAttribute2(true)]
    internal abstract void Leave();
    [MarkerAttribute2(true)]
    internal abstract void Visit(CloneableNode node);
    [MarkerAttribute2(true)]
    internal abstract void Leave(CloneableNode node);
    [MarkerAttribute2(true)]
    internal abstract void Visit(AnnotationShape node);
    [MarkerAttribute2(true)]
    internal abstract void Visit(DrawingShape node);
    [MarkerAttribute2(true)]
    internal abstract void Visit(StyledText node);
    [MarkerAttribute2(true)]
    internal abstract void Visit(BookmarkAnchor node);
    [MarkerAttribute2(true)]
    internal abstract void Visit(PositionedLayoutElement node);
    [MarkerAttribute2(true)]
    internal abstract void Visit(PositionedItem node);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<EscapedTextElement> hyperlinks = new Stack<EscapedTextElement>();

    protected SvgMarkupWriter(ResourceHandler parent)
        : base(parent)
    {
        _stream = new MemoryStream();
        _writer = new MarkupWriter(_stream, parent.Host().bqoe());
    }

    [MarkerAttribute2(false)]
    public void Dispose()
    {
        Dispose8(true);
        GC.SuppressFinalize(this);
    }

    internal void FlushBuffer()
    {
        _stream.Position = 0;
        // The position must be reset first, or the repository would read from the end and get
        // nothing.
        GetRepository().WriteStreamContent(_stream, true);
        _stream.Close();
    }

    [MarkerAttribute2(false)]
    protected virtual void Dispose8(Boolean disposing)
    {
        if (disposing && _stream != null)
        {
            _stream.Dispose();
            _stream = null;
        }
    }

    protected void BeginElement(BoundedElement node, Boolean useXlinkHref)
    {
        var a = node as EscapedTextElement;
        if (a == null)
        {
            return;
        }

        _writer.Warn("a");

        // Escaped links become fragment references: the text "top" yields href "#top", while
        // unescaped text is used as is.
        var href = a.IsEscaped() ? "#" + a.GetText() : a.GetText();
        _writer.__ncca884b5e7a30f92ade06c2f(useXlinkHref ? "xlink:href" : "href", href);

        var target = a.GetTag() != null ? a.GetTag().ToLowerInvariant() : string.Empty;
        // Any non-empty target other than _self, _parent or _top, compared in lower case, is
        // written as _blank; for example, "Frame1" becomes target="_blank".
        if (target != string.Empty && target != "_self" && target != "_parent" && target != "_top")
        {
            _writer.__ncca884b5e7a30f92ade06c2f("target", "_blank");
        }

        // The pushed link is what EndElement compares against, so each BeginElement that writes
        // markup needs a matching EndElement with the same node.
        hyperlinks.Push(a);
    }

    protected void EndElement(BoundedElement node)
    {
        var link = node as EscapedTextElement;
        if (link == null)
        {
            return;
        }
        // Closes only when this exact link is the most recently opened one, so an unmatched or
        // repeated EndElement writes nothing.
        if (hyperlinks.Count == 0 || hyperlinks.Peek() != link)
        {
            return;
        }
        _writer.WarnEmpty();
        hyperlinks.Pop();
    }

    protected MarkupWriter GetWriter()
    {
        return _writer;
    }
}
