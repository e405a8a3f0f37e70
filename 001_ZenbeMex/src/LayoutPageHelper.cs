/*
 * Relates a node's page span from a LayoutCollector to one page or a list of pages, trims one
 * trailing break from a document's end, and classifies nodes as visible content. TrimTrailingBreak
 * may remove the last section and recurse, peeling off several trailing sections.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Tables;

#nullable disable
internal static class LayoutPageHelper
{
  internal static PageRelation GetPageRelation(
    LayoutCollector collector,
    Node node,
    int pageIndex)
  {
    int startPageIndex = collector.GetStartPageIndex(node);
    int endPageIndex = collector.GetEndPageIndex(node);
    if (pageIndex == startPageIndex && pageIndex == endPageIndex)
      return PageRelation.Within;
    // Spans wholly before or wholly after the page are Outside, others Partial: pages 2 to 4
    // against page 3 give Partial, pages 1 to 2 give Outside.
    return startPageIndex < pageIndex && endPageIndex < pageIndex || startPageIndex > pageIndex && endPageIndex > pageIndex ? PageRelation.Outside : PageRelation.Partial;
  }

  internal static PageRelation GetPageRelationToPages(
    LayoutCollector collector,
    Node node,
    List<int> pageIndices)
  {
    int startPageIndex = collector.GetStartPageIndex(node);
    int endPageIndex = collector.GetEndPageIndex(node);
    int num1 = 0;
    int num2 = endPageIndex - startPageIndex + 1;
    for (int index = startPageIndex; index <= endPageIndex; ++index)
    {
      if (pageIndices.Contains(index))
        ++num1;
    }
    // Span 2 to 4 with pages 2 and 3 listed counts 2 of 3 pages, so Partial.
    return num1 == 0 ? PageRelation.Outside : (num2 != num1 ? PageRelation.Partial : PageRelation.Within);
  }

  internal static void TrimTrailingBreak(Document d)
  {
    Paragraph paragraph = d.LastSection.Body.LastParagraph;
    if (paragraph == null)
      return;
    // At a section end with fcob() false, the trim moves to the previous paragraph or to a
    // preceding table's last cell paragraph.
    if (paragraph.IsEndOfSection && !paragraph.fcob() && paragraph.PreviousSibling != null)
      paragraph = paragraph.PreviousSibling.NodeType != NodeType.Table ? paragraph.PreviousSibling as Paragraph : ((Table) paragraph.PreviousSibling).LastRow.LastCell.LastParagraph;
    if (paragraph == null)
      return;
    Run run = paragraph.fhfx();
    if (run == null)
    {
      // The section goes only when the paragraph ends it, satisfies fhgd(), and another section
      // remains.
      if (!paragraph.IsEndOfSection || !paragraph.fhgd() || d.Sections.Count <= 1)
        return;
      d.LastSection.Remove();
      LayoutPageHelper.TrimTrailingBreak(d);
    }
    else
    {
      if (run != paragraph.fcoh())
        return;
      // A single page-break run that is also fcog() removes the paragraph, plus the section's end
      // paragraph when the trim stepped back.
      if (paragraph.fcog() == run && run.Text.EndsWith(ControlChar.PageBreak, StringComparison.Ordinal) && run.Text.Length == 1)
      {
        if (d.LastSection.Body.LastParagraph != paragraph)
          d.LastSection.Body.LastParagraph.Remove();
        paragraph.Remove();
      }
      else
      {
        if (!run.Text.EndsWith(ControlChar.PageBreak, StringComparison.Ordinal) && !run.Text.EndsWith(ControlChar.LineBreak, StringComparison.Ordinal))
        {
          if (!run.Text.EndsWith(ControlChar.ColumnBreak, StringComparison.Ordinal))
            return;
        }
        run.Text = run.Text.Substring(0, run.Text.Length - 1);
      }
    }
  }

  internal static bool IsContentNode(Node node)
  {
    switch (node.NodeType)
    {
      case NodeType.Document:
      case NodeType.Section:
      case NodeType.Body:
      case NodeType.Table:
      case NodeType.Row:
      case NodeType.Paragraph:
        return false;
      case NodeType.Run:
        Run run = (Run) node;
        return !StringHelper.brpw(run.Text) && !(run.Text == ControlChar.PageBreak) && !(run.Text == ControlChar.ColumnBreak);
      case NodeType.BookmarkStart:
      case NodeType.BookmarkEnd:
        return false;
      case NodeType.Cell:
        // Cells count only with a visible border set among agvk's indexes; structural and bookmark
        // nodes never count, other types always do.
        CellProperties properties = ((Cell) node).fiss(true);
        foreach (int index in CellProperties.agvk.Values)
        {
          if (properties.bfwa(index) && ((Border) properties[index]).IsVisible)
            return true;
        }
        return false;
      default:
        return true;
    }
  }
}
