/*
 * Uses LayoutCollector page indexes to place a node on, off or across a page or a set of pages. It
 * also strips trailing breaks and empty trailing sections from the end of a document.
 * IsVisibleNode judges single nodes, and HasVisibleContent applies it to every descendant of a
 * section. RemoveTrailingBreak uses that to drop a paragraph-less last section with nothing
 * visible.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Tables;

internal static class DocumentTrimmer
{
    internal static PageSpan ClassifyPageSpan(LayoutCollector d, Node e, int x)
    {
        int startPageIndex = d.GetStartPageIndex(e);
        int endPageIndex = d.GetEndPageIndex(e);
        // With x = 3: a node on pages 3 to 3 is PageAlone, 1 to 2 or 4 to 5 is OutOfPage, and 2 to
        // 4 or 3 to 4 is OnMultiplePages.
        if (x == startPageIndex && x == endPageIndex)
        {
            return PageSpan.PageAlone;
        }
        if ((startPageIndex < x && endPageIndex < x) || (startPageIndex > x && endPageIndex > x))
        {
            return PageSpan.OutOfPage;
        }
        return PageSpan.OnMultiplePages;
    }

    internal static PageSpan ClassifyPageSpanByList(LayoutCollector d, Node e, List<int> x)
    {
        int num = d.GetStartPageIndex(e);
        int endPageIndex = d.GetEndPageIndex(e);
        // Counts the node's pages that appear in x. None gives OutOfPage, all gives PageAlone even
        // across several pages, and some gives OnMultiplePages. For example, pages 2 to 4 with x =
        // {3, 4} gives 2 of 3, so OnMultiplePages.
        int num2 = 0;
        int num3 = endPageIndex - num + 1;
        for (int i = num; i <= endPageIndex; i++)
        {
            if (x.Contains(i))
            {
                num2++;
            }
        }
        if (num2 == 0)
        {
            return PageSpan.OutOfPage;
        }
        if (num3 != num2)
        {
            return PageSpan.OnMultiplePages;
        }
        return PageSpan.PageAlone;
    }

    internal static bool HasVisibleContent(Section d)
    {
        foreach (Node obj in d.GetChildNodes(NodeType.Any, true))
        {
            if (DocumentTrimmer.IsVisibleNode(obj))
            {
                return true;
            }
        }
        return false;
    }

    internal static void RemoveTrailingBreak(Document d)
    {
        Section lastSection = d.LastSection;
        Paragraph paragraph = lastSection.Body.LastParagraph;
        if (paragraph == null)
        {
            if (!DocumentTrimmer.HasVisibleContent(lastSection))
            {
                lastSection.Remove();
            }
            return;
        }
        // An empty section-end paragraph is passed over for its previous sibling: the last
        // paragraph of a table's last cell, the sibling itself if it is a paragraph, or null
        // otherwise, which stops the method.
        if (paragraph.IsEndOfSection && !paragraph.HasContent() && paragraph.PreviousSibling != null)
        {
            paragraph = ((paragraph.PreviousSibling.NodeType == NodeType.Table) ? ((Table)paragraph.PreviousSibling).LastRow.LastCell.LastParagraph : (paragraph.PreviousSibling as Paragraph));
        }
        if (paragraph == null)
        {
            return;
        }
        Run run = paragraph.GetLastRun();
        if (run == null)
        {
            // A run-less paragraph holding only the section break takes its whole last section
            // with it while another section remains, and the method recurses on the new last
            // section.
            if (paragraph.IsEndOfSection && paragraph.IsSectionBreakOnly() && d.Sections.Count > 1)
            {
                d.LastSection.Remove();
                DocumentTrimmer.RemoveTrailingBreak(d);
            }
            return;
        }
        if (run != paragraph.GetLastInline())
        {
            return;
        }
        // A sole inline that is exactly one page break removes its paragraph. If that paragraph
        // was reached by stepping back, the empty paragraph after it is removed first.
        if (paragraph.GetFirstInline() == run && run.Text.EndsWith(ControlChar.PageBreak, StringComparison.Ordinal) && run.Text.Length == 1)
        {
            if (d.LastSection.Body.LastParagraph != paragraph)
            {
                d.LastSection.Body.LastParagraph.Remove();
            }
            paragraph.Remove();
            return;
        }
        // Otherwise only a final page, line or column break character is cut, so "End" plus a line
        // break becomes "End".
        if (run.Text.EndsWith(ControlChar.PageBreak, StringComparison.Ordinal) || run.Text.EndsWith(ControlChar.LineBreak, StringComparison.Ordinal) || run.Text.EndsWith(ControlChar.ColumnBreak, StringComparison.Ordinal))
        {
            run.Text = run.Text.Substring(0, run.Text.Length - 1);
        }
    }

    internal static bool IsVisibleNode(Node d)
    {
        switch (d.NodeType)
        {
            case NodeType.Document:
            case NodeType.Section:
            case NodeType.Body:
            case NodeType.Table:
            case NodeType.Row:
            case NodeType.Paragraph:
                return false;
            // A lone page or column break is invisible, but a lone line break is not.
            case NodeType.Run:
            {
                Run run = (Run)d;
                if (StringHelper.IsNullOrEmpty(run.Text))
                {
                    return false;
                }
                if (run.Text == ControlChar.PageBreak || run.Text == ControlChar.ColumnBreak)
                {
                    return false;
                }
                return true;
            }
            case NodeType.BookmarkStart:
            case NodeType.BookmarkEnd:
                return false;
            // A cell with any existing, visible effective border counts as visible even without
            // text.
            case NodeType.Cell:
            {
                CellFormatting borderCollection = ((Cell)d).GetEffectiveBorders(true);
                foreach (int borderType in CellFormatting.BorderKeys.Values)
                {
                    if (borderCollection.HasBorder(borderType) && ((Border)borderCollection[borderType]).IsVisible)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        // Every node type not listed counts as visible.
        return true;
    }
}
