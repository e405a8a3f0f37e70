/*
 * Abstract visitor base that writes markup into an in-memory stream through an IndentedXmlWriter.
 * Subclasses implement the Visit methods and call WriteStartElement and WriteEndElement around
 * nodes. Only hyperlink nodes produce link elements, and a stack of open links makes sure each end
 * tag closes only the innermost link. FlushToDestination rewinds the buffer, hands it to
 * GetStyle().eyct and closes it, so nothing can be written afterwards. Dispose releases the buffer
 * if it is still held.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

internal abstract class MarkupWriterBase : ScopedContextBase, IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MemoryStream buffer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IndentedXmlWriter writer;

    /// <summary>
    /// Links whose start element is written but not yet closed, with the innermost on top;
    /// WriteEndElement matches them by reference.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Stack<HyperlinkData> openLinks = new Stack<HyperlinkData>();

    internal abstract void Visit(BlockData p0);
    internal abstract void VisitEnd();
    internal abstract void Visit(ShapeGroup p0);
    internal abstract void VisitEnd(ShapeGroup p0);
    internal abstract void Visit(DrawingShape p0);
    internal abstract void Visit(Border3 p0);
    internal abstract void Visit(ShapeNode2 p0);
    internal abstract void Visit(TextAnchor2 p0);
    internal abstract void Visit(PlacedTextLine p0);
    internal abstract void Visit(Hyperlink2 p0);

    protected MarkupWriterBase(TextShapingBase context)
        : base(context)
    {
        buffer = new MemoryStream();
        writer = new IndentedXmlWriter(buffer, context.GetContext().dptb());
    }

    public void Dispose()
    {
        Dispose2(true);
        GC.SuppressFinalize(this);
    }

    internal void FlushToDestination()
    {
        // Rewinds so that eyct reads the buffer from its first byte.
        buffer.Position = 0;
        GetStyle().eyct(buffer, true);
        buffer.Close();
    }

    protected virtual void Dispose2(bool disposing)
    {
        if (disposing && buffer != null)
        {
            buffer.Dispose();
            buffer = null;
        }
    }

    protected void WriteStartElement(DisplayInfo node, bool startTag)
    {
        // Nodes that are not HyperlinkData write nothing and are not pushed.
        HyperlinkData bookmarkStart = node as HyperlinkData;
        if (bookmarkStart == null)
        {
            return;
        }

        writer.WriteStartElement(StringTable2.Lookup(-2076887082));

        // When bdoe is true, the destination is a lookup prefix followed by bdof run through
        // PrefixName; otherwise bdof is used as it is.
        string bookmarkDestination = bookmarkStart.bdoe() ? StringTable2.Lookup(-2076957806) + PrefixName(bookmarkStart.bdof()) : bookmarkStart.bdof();
        if (GetContext().GetContext().dptj())
        {
            bookmarkDestination = UriPathHelper.ReplaceWhenContains(bookmarkDestination);
        }

        // startTag chooses which of two attribute names carries the destination.
        string href = startTag ? StringTable2.Lookup(-2076717652) : StringTable2.Lookup(-2076936368);
        writer.WriteAttribute(href, bookmarkDestination);

        // A null type becomes empty, and the value is lowercased, so the comparison ignores case.
        // The extra attribute is written only for non-empty types other than the three listed
        // values.
        string bookmarkType = bookmarkStart.bdog() != null ? bookmarkStart.bdog().ToLowerInvariant() : string.Empty;
        if (bookmarkType != string.Empty && bookmarkType != StringTable2.Lookup(-2076720434) &&
            bookmarkType != StringTable2.Lookup(-2076720390) && bookmarkType != StringTable2.Lookup(-2076720396))
        {
            writer.WriteAttribute(StringTable2.Lookup(-2076934990), StringTable2.Lookup(-2076720415));
        }

        // The link is pushed only after its element is opened, so the stack mirrors the open
        // elements.
        openLinks.Push(bookmarkStart);
    }

    protected string PrefixName(string refId)
    {
        // A null prefix returns refId unchanged; otherwise the prefix is joined in front, so "p_"
        // and "x1" give "p_x1".
        if (GetContext().GetContext().dpti() != null)
        {
            return GetContext().GetContext().dpti() + refId;
        }

        return refId;
    }

    /// <summary>
    /// Recursive check that is true when every child is a ShapeNode2 with ebqf set or with
    /// whitespace-only ebpq text, or is a nested container that is itself blank. A container with
    /// no children counts as blank.
    /// </summary>
    protected static bool IsBlankContainer(DrawingBuilder composite)
    {
        for (int i = 0; i < composite.ahss(); i++)
        {
            Drawable subNode = composite[i];

            ShapeNode2 run = subNode as ShapeNode2;
            if (run == null || (!run.ebqf() && !string.IsNullOrEmpty(run.ebpq().Trim())))
            {
                if (!(subNode is DrawingBuilder))
                {
                    return false;
                }

                if (!IsBlankContainer((DrawingBuilder)subNode))
                {
                    return false;
                }
            }
        }

        return true;
    }

    protected static bool IsEmptyField(ShapeGroup shape)
    {
        // True only when bcgl exists, its ajip is zero and its bhqd is not empty; a null shape
        // gives false.
        return shape != null && shape.bcgl() != null && shape.bcgl().ajip() == 0 && !shape.bcgl().bhqd().IsEmpty;
    }

    protected void WriteEndElement(DisplayInfo node)
    {
        HyperlinkData bookmarkStart = node as HyperlinkData;
        // The end tag is written only when this exact link is on top of the stack. Ending an outer
        // link while an inner one is still open writes nothing and leaves the stack as it is.
        if (bookmarkStart == null || openLinks.Count <= 0 || (object)openLinks.Peek() != (object)bookmarkStart)
        {
            return;
        }

        writer.EndElement();
        openLinks.Pop();
    }

    protected IndentedXmlWriter GetWriter()
    {
        return writer;
    }
}
