/*
 * Page-span and cleanup helpers built on the public document model. d and v classify a node
 * against one page or a set of pages using LayoutCollector start and end indices. c trims trailing
 * breaks and empty end sections from the document's tail, and t decides whether a node counts as
 * visible content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Notes;
using ZenbeMex.Tables;

internal static class lUb
{
    /// <summary>
    /// Returns 0 when the node starts and ends on pageIndex, and 1 when its whole span lies before
    /// or after it. Anything else returns 2. Example: start 2, end 4 and page 3 give 2, and so does
    /// start 3, end 3, page 3 with end 5.
    /// </summary>
    internal static SUF d(ZenbeMex.Layout.LayoutCollector collector, ZenbeMex.Node node, int pageIndex)
    {
        int startPage = collector.GetStartPageIndex(node);
        int endPage = collector.GetEndPageIndex(node);
        if (pageIndex == startPage
            && pageIndex == endPage)
        {
            return (SUF)0;
        }
        if (startPage < pageIndex
                && endPage < pageIndex
            || startPage > pageIndex
            && endPage > pageIndex)
        {
            return (SUF)1;
        }
        return (SUF)2;
    }
    /// <summary>
    /// Counts how many pages of the node's span appear in pageIndices; duplicates in the list do
    /// not change the count because only Contains is used. No match gives 1, all pages give 0, and
    /// a partial match gives 2. Example: span 3–5 with list {4, 5} counts 2 of 3 pages, so 2.
    /// </summary>
    internal static SUF v(ZenbeMex.Layout.LayoutCollector collector, ZenbeMex.Node node, List<int> pageIndices)
    {
        int matchCount, page;
        int startPage = collector.GetStartPageIndex(node);
        int endPage = collector.GetEndPageIndex(node);
        matchCount = 0;
        int pageCount = endPage - startPage + 1;
        for (page = startPage;
             page <= endPage;
             page++)
        {
            if (pageIndices.Contains(page))
            {
                matchCount++;
            }
        }
        if (matchCount == 0)
        {
            return (SUF)1;
        }
        if (pageCount != matchCount)
        {
            return (SUF)2;
        }
        return (SUF)0;
    }
    /// <summary>
    /// Starts at the last paragraph of the last section's body. If it is an end-of-section
    /// paragraph without B() that has a previous sibling, work moves back to that sibling paragraph
    /// or to the last paragraph of the last cell of a preceding table.
    /// </summary>
    internal static void c(ZenbeMex.Document document)
    {
        ZenbeMex.Paragraph paragraph = document.LastSection.Body.LastParagraph;
        if (paragraph == null)
        {
            return;
        }
        if (paragraph.IsEndOfSection
            && !paragraph.B()
            && paragraph.PreviousSibling != null)
        {
            paragraph = paragraph.PreviousSibling.NodeType
                                   == ZenbeMex.NodeType.Table
                ? ((ZenbeMex.Tables.Table)paragraph.PreviousSibling)
                .LastRow.LastCell.LastParagraph
                : paragraph.PreviousSibling as ZenbeMex.Paragraph;
        }
        if (paragraph == null)
        {
            return;
        }
        ZenbeMex.Run lastRun = paragraph.A3();
        if (lastRun == null)
        {
            // An empty end-of-section paragraph with r() removes the whole last section and
            // recurses. This repeats until a section ends with a run or only one section is left.
            if (paragraph.IsEndOfSection
                && paragraph.r()
                && document.Sections.Count > 1)
            {
                document.LastSection.Remove();
                c(document);
            }
            return;
        }
        // Nothing is trimmed unless the last run is also the paragraph's u() node.
        if (((ZenbeMex.CompositeNode)paragraph).u() != lastRun)
        {
            return;
        }
        // A paragraph whose O() node is a run holding only one page break is removed entirely. The
        // body's final paragraph is removed too when it is a different node.
        if (paragraph.O() == lastRun
            && lastRun
                .Text.EndsWith(
                    ZenbeMex.ControlChar.PageBreak,
                    System.StringComparison
                        .Ordinal)
            && lastRun.Text.Length == 1)
        {
            if (document.LastSection.Body.LastParagraph != paragraph)
            {
                document.LastSection.Body.LastParagraph.Remove();
            }
            paragraph.Remove();
            return;
        }
        // Otherwise exactly one trailing page, line or column break character is cut; a run ending
        // in two breaks keeps the first.
        if (lastRun
                .Text.EndsWith(
                    ZenbeMex.ControlChar.PageBreak,
                    System.StringComparison
                        .Ordinal)
            || lastRun.Text.EndsWith(
                ZenbeMex.ControlChar.LineBreak,
                System.StringComparison
                    .Ordinal)
            || lastRun.Text.EndsWith(
                ZenbeMex.ControlChar.ColumnBreak,
                System.StringComparison
                    .Ordinal))
        {
            lastRun.Text =
                lastRun.Text.Substring(
                    0,
                    lastRun.Text.Length
                    - 1);
        }
    }
    /// <summary>
    /// Document, section, body, table, row, paragraph and bookmark nodes never count. A run counts
    /// unless MN.B accepts its text or the text is exactly one page or column break. A cell counts
    /// only if some border key in VCx.v is present in its s(true) borders and visible, and every
    /// other node type counts.
    /// </summary>
    internal static bool t(ZenbeMex.Node node)
    {
        ZenbeMex.NodeType nodeType = node.NodeType;
        switch (nodeType)
        {
            case ZenbeMex.NodeType.Document:
            case ZenbeMex.NodeType.Section:
            case ZenbeMex.NodeType.Body:
            case ZenbeMex.NodeType.Table:
            case ZenbeMex.NodeType.Row:
            case ZenbeMex.NodeType.Paragraph:
                return false;
            case ZenbeMex.NodeType.Run:
                ZenbeMex.Run run = (ZenbeMex.Run)node;
                if (MN.B(run.Text))
                {
                    return false;
                }
                if (run.Text == ZenbeMex.ControlChar.PageBreak
                    || run.Text == ZenbeMex.ControlChar.ColumnBreak)
                {
                    return false;
                }
                return true;
            case ZenbeMex.NodeType.BookmarkStart:
            case ZenbeMex.NodeType.BookmarkEnd:
                return false;
            case ZenbeMex.NodeType.Cell:
                VCx borders = ((ZenbeMex.Tables.Cell)node).s(true);
                foreach (int borderKey in VCx.v.Values)
                {
                    if (borders.EgiFr(borderKey)
                        && ((ZenbeMex.Border)borders[borderKey]).IsVisible)
                    {
                        return true;
                    }
                }
                return false;
            default:
                return true;
        }
    }
}
