/*
 * Splits paragraphs and sections that the PageRangeResolver reports as spanning more than one page
 * into one node per page. It keeps the resolver's page ranges in step with each split.
 * GetPageStartNodes finds the first child on each later page, and SplitAt moves everything from
 * that child onward into a new sibling inserted right after the original. The visitor then strips
 * list numbering, spacing and page breaks from the parts, and gives each split section its own
 * starting page number.
 */
using System.Collections;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class ParagraphSpacingVisitor : DocumentVisitor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly PageRangeResolver pageResolver;

    internal ParagraphSpacingVisitor(PageRangeResolver pageResolver)
    {
        this.pageResolver = pageResolver;
    }

    public override VisitorAction VisitParagraphEnd(Paragraph paragraph)
    {
        if (this.SpansMultiplePages(paragraph))
        {
            foreach (Paragraph item in this.SplitByPages(paragraph))
            {
                // Parts drop their number but are indented to the list level's text position,
                // which keeps their text lined up with the numbered original.
                if (paragraph.IsListItem)
                {
                    double textPosition = item.ListFormat.ListLevel.TextPosition;
                    item.ListFormat.RemoveNumbers();
                    item.ParagraphFormat.LeftIndent = textPosition;
                }
                item.ParagraphFormat.SpaceBefore = 0.0;
                // The original paragraph keeps the first page's content and loses its space after;
                // each part loses its space before.
                paragraph.ParagraphFormat.SpaceAfter = 0.0;
            }
        }
        return VisitorAction.Continue;
    }

    public override VisitorAction VisitSectionEnd(Section section)
    {
        if (!this.SpansMultiplePages(section))
        {
            return VisitorAction.Continue;
        }
        ClearTocFormatting(section);
        this.PrepareSplitSections(section);
        this.RemovePageBreaks(((Story)section.Body).LastParagraph);
        // After the splits the section's range covers only what it kept, and its body is given
        // that same range.
        pageResolver.SetPageRange(section.Body, pageResolver.GetStartPage(section), pageResolver.GetEndPage(section));
        return VisitorAction.Continue;
    }

    private void PrepareSplitSections(Section section)
    {
        foreach (Section item in this.SplitByPages(section))
        {
            item.PageSetup.SectionStart = SectionStart.NewPage;
            item.PageSetup.RestartPageNumbering = true;
            // Numbering continues by document position. A section at index 2 starting at page 1
            // gives its part at index 4 the number 1 + (4 - 2) = 3.
            item.PageSetup.PageStartingNumber = section.PageSetup.PageStartingNumber + (((CompositeNode)((Node)section).Document).IndexOf((Node)item) - ((CompositeNode)((Node)section).Document).IndexOf((Node)section));
            item.PageSetup.DifferentFirstPageHeaderFooter = false;
            this.RemovePageBreaks(((Story)item.Body).LastParagraph);
        }
    }

    private static void ClearTocFormatting(Section section)
    {
        foreach (FieldStart item in ((CompositeNode)section).GetChildNodes(NodeType.FieldStart, true))
        {
            if (((FieldChar)item).FieldType != FieldType.FieldTOC)
            {
                continue;
            }
            Field field = ((FieldChar)item).GetField();
            Node node = field.Separator;
            // Walks pre-order from the field separator up to the field end, clearing font
            // formatting on each run in the field result. The separator is visited first, but it
            // is not a run.
            do
            {
                if (node.NodeType == NodeType.Run)
                {
                    ((Run)node).Font.ClearFormatting();
                }
                node = node.NextPreOrder((Node)section);
            } while ((object)node != field.End);
        }
    }

    private bool SpansMultiplePages(CompositeNode node)
    {
        return pageResolver.GetPageSpan(node) > 1;
    }

    private void RemovePageBreaks(Paragraph paragraph)
    {
        if (paragraph != null)
        {
            foreach (Run item in (NodeCollection)paragraph.Runs)
            {
                item.Text = item.Text.Replace(ControlChar.PageBreak, string.Empty);
            }
        }
    }

    private ArrayList SplitByPages(CompositeNode node)
    {
        ArrayList parts = new ArrayList();
        ArrayList pageStartNodes = this.GetPageStartNodes(node);
        foreach (Node item in pageStartNodes)
        {
            parts.Add(this.SplitAt(node, item));
        }
        return parts;
    }

    private ArrayList GetPageStartNodes(CompositeNode node)
    {
        ArrayList pageStartNodes = new ArrayList();
        int lastPage = pageResolver.GetStartPage(node);
        Node[] children = (((Node)node).NodeType == NodeType.Section) ? ((CompositeNode)((Section)(object)node).Body).GetChildNodes(NodeType.Any, false).ToArray() : node.GetChildNodes(NodeType.Any, false).ToArray();
        foreach (Node child in children)
        {
            int startPage = pageResolver.GetStartPage(child);
            // A child is recorded only if it starts on a later page than the last recorded start,
            // so each page gives at most one split point.
            if (startPage > lastPage)
            {
                pageStartNodes.Add(child);
                lastPage = startPage;
            }
            if (pageResolver.GetPageSpan(child) > 1)
            {
                // A child spanning pages is narrowed in the resolver to its start page, so it
                // moves whole with the part it begins in.
                pageResolver.SetPageRange(child, startPage, startPage);
            }
        }
        // The list is reversed so splitting starts at the last page. For example, take pages 3-5
        // with starts A (page 4) and B (page 5): B moves out as page 5 and the node becomes 3-4.
        // Then A moves out as page 4 and is inserted before B's part.
        pageStartNodes.Reverse();
        return pageStartNodes;
    }

    private CompositeNode SplitAt(CompositeNode node, Node start)
    {
        CompositeNode part = (CompositeNode)(object)((Node)node).Clone(false);
        int startPage = pageResolver.GetStartPage(node);
        part = this.MoveContent(node, start, part, start, startPage);
        ((Node)node).ParentNode.InsertAfter<CompositeNode>(part, (Node)node);
        int endPage = pageResolver.GetEndPage(node);
        // The original loses its last page, and the new part and every one of its descendants take
        // that page alone.
        pageResolver.SetPageRange(node, startPage, endPage - 1);
        pageResolver.SetPageRange(part, endPage, endPage);
        foreach (Node item in part.GetChildNodes(NodeType.Any, true))
        {
            pageResolver.SetPageRange(item, endPage, endPage);
        }
        return part;
    }

    private CompositeNode MoveContent(CompositeNode node, Node start, CompositeNode target, Node first, int page)
    {
        if (((Node)node).NodeType != NodeType.Row)
        {
            target = MoveSiblings(node, target, first);
        }
        else
        {
            this.SplitRow(node, start, target, page);
        }
        return target;
    }

    private void SplitRow(CompositeNode row, Node start, CompositeNode target, int page)
    {
        int splitPage = pageResolver.GetStartPage(start);
        Node[] cells = row.GetChildNodes(NodeType.Any, false).ToArray();
        foreach (Node cell in cells)
        {
            int cellPage = pageResolver.GetStartPage(cell);
            // A cell starting on the split page replaces the target row's last child. A cell still
            // on the row's first page adds a shallow copy of itself instead.
            if (cellPage == splitPage)
            {
                ((Node)target.LastChild).Remove();
                target.AppendChild<Node>(cell);
            }
            else if (cellPage == page)
            {
                target.AppendChild<Node>(cell.Clone(false));
                if (((Node)target.LastChild).NodeType != NodeType.Cell)
                {
                    ((CompositeNode)(object)target.LastChild).AppendChild<Node>((Node)((CompositeNode)(object)cell).FirstChild.Clone(false));
                }
            }
        }
    }

    private static CompositeNode MoveSiblings(CompositeNode node, CompositeNode target, Node first)
    {
        CompositeNode container = target;
        if (((Node)node).NodeType == NodeType.Section)
        {
            // A section part is a deep clone with its body emptied, so page setup and other
            // non-body children come along while the content is moved into the body.
            target = (CompositeNode)(object)((Node)node).Clone(true);
            Section section = (Section)(object)target;
            ((CompositeNode)section.Body).RemoveAllChildren();
            container = (CompositeNode)(object)section.Body;
        }
        while (first != null)
        {
            // The next sibling is read before appending, because appending moves the node and
            // changes its siblings.
            Node nextSibling = first.NextSibling;
            container.AppendChild<Node>(first);
            first = nextSibling;
        }
        return target;
    }
}
