/*
 * Emits bookmark start and end elements through the OdtWriterVisitor's content writer. Each visit
 * first records the node in the writer's deferred list when the writer is on its first pass,
 * outside a section and paginated. It then drops the node if IsSkipped says so. Nodes whose fgzp()
 * is AfterParaEndAccept are written at once; others wait until FlushPending writes them in arrival
 * order. The write paths consult the deferred list to decide whether to add the matching element.
 */
using System.Collections.Generic;

internal sealed class BookmarkHandler
{
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly OdtWriterVisitor writer;
    /// <summary>
    /// Holds bookmark nodes back until FlushPending; only starts and ends are ever added.
    /// </summary>
    private readonly List<ZenbeMex.Node> pendingNodes = new List<ZenbeMex.Node>();
    internal BookmarkHandler(OdtWriterVisitor writer)
    {
        this.writer = writer;
    }

    internal ZenbeMex.VisitorAction VisitBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart)
    {
        if (IsCollectingDeferred())
            writer.GetDeferredNodes().Add(bookmarkStart);
        if (IsSkipped(bookmarkStart))
            return ZenbeMex.VisitorAction.Continue;
        if (bookmarkStart.fgzp() == NodeKind5.AfterParaEndAccept)
            WriteBookmarkStart(bookmarkStart);
        else
            pendingNodes.Add(bookmarkStart);
        return ZenbeMex.VisitorAction.Continue;
    }

    private void WriteBookmarkStart(ZenbeMex.BookmarkStart bookmarkStart)
    {
        string name = bookmarkStart.Name;
        // When start and end are not in different cells, only the start is written, unless the end
        // was deferred or cannot be found in its cell's range; in that case the end follows at
        // once.
        if (AreInSameCell(bookmarkStart)) {
            WriteElement(StringTable2.Lookup(-2076579322), name);
            ZenbeMex.BookmarkEnd bookmarkEnd = bookmarkStart.Bookmark.BookmarkEnd;
            if (HasDeferredEnd(bookmarkStart.Name) || !IsResolvableEnd(bookmarkEnd)) {
                WriteElement(StringTable2.Lookup(-2076579284), name);
                return;
            }
        }
        else {
            // A bookmark spanning two cells is written as an adjacent start and end at the start
            // position.
            WriteElement(StringTable2.Lookup(-2076579322), name);
            WriteElement(StringTable2.Lookup(-2076579284), name);
        }
    }

    internal ZenbeMex.VisitorAction VisitBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd)
    {
        if (IsCollectingDeferred())
            writer.GetDeferredNodes().Add(bookmarkEnd);
        // An end whose cell range lacks the bookmark name is dropped here, because
        // WriteBookmarkStart already wrote it.
        if (IsSkipped(bookmarkEnd) || !IsResolvableEnd(bookmarkEnd))
            return ZenbeMex.VisitorAction.Continue;
        if (bookmarkEnd.fgzp() == NodeKind5.AfterParaEndAccept)
            WriteBookmarkEnd(bookmarkEnd);
        else
            pendingNodes.Add(bookmarkEnd);
        return ZenbeMex.VisitorAction.Continue;
    }

    private void WriteBookmarkEnd(ZenbeMex.BookmarkEnd bookmarkEnd)
    {
        // If the matching start went to the deferred list, a start element is written first so
        // this output carries both.
        if (HasDeferredStart(bookmarkEnd.Name))
            WriteElement(StringTable2.Lookup(-2076579322), bookmarkEnd.Name);
        WriteElement(StringTable2.Lookup(-2076579284), bookmarkEnd.Name);
    }

    internal void FlushPending()
    {
        foreach (ZenbeMex.Node node in pendingNodes) {
            switch (node.NodeType) {
            case ZenbeMex.NodeType.BookmarkStart:
                WriteBookmarkStart((ZenbeMex.BookmarkStart)node);
                break;
            case ZenbeMex.NodeType.BookmarkEnd:
                WriteBookmarkEnd((ZenbeMex.BookmarkEnd)node);
                break;
            default:
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076975464));
            }
        }
        pendingNodes.Clear();
    }

    private void WriteElement(string elementName, string bookmarkName)
    {
        writer.GetContentWriter().bkaf(elementName);
        writer.GetContentWriter().bkae(StringTable2.Lookup(-2076579244), bookmarkName);
        writer.GetContentWriter().efsj(StringTable2.Lookup(-2076973731));
    }

    private bool IsCollectingDeferred()
    {
        return writer.IsFirstPass() && !writer.IsSectionOpen() && writer.IsPaginated();
    }

    private bool IsSkipped(ZenbeMex.Node node)
    {
        // Returns true unless the layout mode is neither VMLChild nor Drawing, the node is in main
        // text or the layout is not flow, and the writer is past its first pass or inside a
        // section; when all of these hold, the result is IsPaginated().
        if (writer.GetLayoutMode() != ExportFlags3.VMLChild && writer.GetLayoutMode() != ExportFlags3.Drawing)
            if (OdtWriterVisitor.IsInMainText(node) || !writer.IsFlowLayout())
                if (!writer.IsFirstPass() || writer.IsSectionOpen())
                    return writer.IsPaginated();
        return true;
    }

    private static bool AreInSameCell(ZenbeMex.BookmarkStart bookmarkStart)
    {
        ZenbeMex.Paragraph endParagraph = bookmarkStart.Bookmark.BookmarkEnd.ParentNode as ZenbeMex.Paragraph;
        ZenbeMex.Paragraph startParagraph = bookmarkStart.ParentNode as ZenbeMex.Paragraph;
        // True unless both paragraphs are in cells whose fhet() values differ, so nodes outside
        // paragraphs or cells count as together.
        return startParagraph == null || endParagraph == null || !startParagraph.IsInCell || !endParagraph.IsInCell || endParagraph.fhet() == startParagraph.fhet();
    }

    private static bool IsResolvableEnd(ZenbeMex.BookmarkEnd bookmarkEnd)
    {
        ZenbeMex.Paragraph paragraph = bookmarkEnd.ParentNode as ZenbeMex.Paragraph;
        // An end outside a cell always resolves; inside one, its fhet() range must hold a bookmark
        // of the same name.
        return paragraph == null || !paragraph.IsInCell || paragraph.fhet().Range.Bookmarks[bookmarkEnd.Name] != null;
    }

    private bool HasDeferredStart(string name)
    {
        foreach (ZenbeMex.Node node in writer.GetDeferredNodes()) {
            ZenbeMex.BookmarkStart bookmarkStart = node as ZenbeMex.BookmarkStart;
            if (bookmarkStart != null && bookmarkStart.Name == name)
                return true;
        }
        return false;
    }

    private bool HasDeferredEnd(string name)
    {
        foreach (ZenbeMex.Node node in writer.GetDeferredNodes()) {
            ZenbeMex.BookmarkEnd bookmarkEnd = node as ZenbeMex.BookmarkEnd;
            if (bookmarkEnd != null && bookmarkEnd.Name == name)
                return true;
        }
        return false;
    }
}
