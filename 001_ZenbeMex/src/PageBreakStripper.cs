/*
 * Copies a field's result into a new section and flattens it into a single paragraph, stopping at
 * the first page break. Extract runs three steps in order. CopyRange relocates the result at a
 * marker run through this merger, RemoveExtraNodes folds later paragraphs and tables into the
 * first paragraph, and BuildResult returns the range. The pageBreakFound flag is shared by all
 * three steps. Once it is set, later nodes are dropped, flattening is skipped and a bold
 * placeholder run is returned instead.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

internal sealed class PageBreakStripper : INodeMerger
{
    private readonly DocumentBase document;
    private readonly Body body;
    private readonly Run marker;
    private bool pageBreakFound;

    /// <summary>
    /// The field's paragraph is cloned with deep set to false, and an empty run added to the clone
    /// marks where the copied nodes go.
    /// </summary>
    private PageBreakStripper(Paragraph paragraph)
    {
        this.document = paragraph.Document;
        Section section = new Section(this.document);
        this.body = section.AppendChild(new Body(this.document));
        Paragraph copy = (Paragraph)this.body.AppendChild(paragraph.Clone(false));
        this.marker = copy.AppendChild(new Run(this.document));
    }

    internal static NodeRange Extract(FieldResult5 result)
    {
        if (result == null)
        {
            return null;
        }
        PageBreakStripper stripper = new PageBreakStripper(result.GetField().Start.ParentParagraph);
        stripper.CopyRange(result.GetResultRange());
        stripper.RemoveExtraNodes();
        return stripper.BuildResult();
    }

    private void CopyRange(NodeRange range)
    {
        NodeRelocator.Relocate(range, this.marker, this);
        // The marker is only an insertion point, so it is removed once the nodes are in place.
        this.marker.Remove();
    }

    private void RemoveExtraNodes()
    {
        if (this.pageBreakFound)
        {
            return;
        }
        foreach (Node node in this.body.GetChildNodes(NodeType.Any, false))
        {
            if (this.MergeNode(node))
            {
                node.Remove();
            }
        }
    }

    private bool MergeNode(Node node)
    {
        // The first paragraph is the merge target, so it is neither merged into itself nor
        // removed.
        if (node == this.body.FirstParagraph)
        {
            return false;
        }
        switch (node.NodeType)
        {
            case NodeType.Table:
                return this.MergeTable((Table)node);
            case NodeType.Paragraph:
                return this.MergeParagraph((Paragraph)node);
            default:
                return false;
        }
    }

    private bool MergeParagraph(Paragraph paragraph)
    {
        this.body.FirstParagraph.MoveChildren(paragraph.FirstChild, null, null);
        return true;
    }

    private bool MergeTable(Table table)
    {
        // Cell contents are merged in order. A Cell control character is appended after each cell
        // and after each row except the last, so a 2×2 table yields five of them.
        foreach (Row row in table.Rows)
        {
            foreach (Cell cell in row.Cells)
            {
                foreach (Node child in cell.GetChildNodes(NodeType.Any, false))
                {
                    this.MergeNode(child);
                }
                this.body.FirstParagraph.AppendChild(new Run(this.document, ControlChar.Cell));
            }
            if (!row.IsLastRow)
            {
                this.body.FirstParagraph.AppendChild(new Run(this.document, ControlChar.Cell));
            }
        }
        return true;
    }

    private NodeRange BuildResult()
    {
        if (this.pageBreakFound)
        {
            Run run = new Run(this.document, StringTable2.Lookup(-2076804552));
            run.Font.Bold = true;
            return new NodeRange(run, run);
        }
        Paragraph paragraph = this.body.FirstParagraph;
        return FieldTypes.CreateFieldRange(paragraph, paragraph);
    }

    Node INodeMerger.MergeNodes(Node source, Node node, bool deep, INodeReplacer replacer)
    {
        return this.ProcessNode(node, deep);
    }

    private bool AcceptNode(Node node)
    {
        if (this.pageBreakFound)
        {
            return false;
        }
        // Nodes that are not runs pass. The first page-break run sets the flag and is dropped, and
        // every node after it is refused.
        Run run = node as Run;
        if (run == null)
        {
            return true;
        }
        if (run.Text != ControlChar.PageBreak)
        {
            return true;
        }
        this.pageBreakFound = true;
        return false;
    }

    private Node ProcessNode(Node node, bool deep)
    {
        if (!this.AcceptNode(node))
        {
            return null;
        }
        switch (node.NodeType)
        {
            case NodeType.Shape:
                return CleanShape((Shape)node);
            case NodeType.Run:
                return StripLineBreaks((Run)node);
        }
        // Children that the recursive pass refuses are removed from the copy.
        if (deep && node.IsComposite)
        {
            foreach (Node child in ((CompositeNode)node).GetChildNodes(NodeType.Any, false))
            {
                if (this.ProcessNode(child, true) == null)
                {
                    child.Remove();
                }
            }
        }
        return node;
    }

    private static Run StripLineBreaks(Run run)
    {
        run.Text = run.Text.Replace(ControlChar.LineBreak, string.Empty);
        return run;
    }

    private static Shape CleanShape(Shape shape)
    {
        // Floating shapes are dropped. Inline shapes stay, with stroke and fill hidden and their
        // children cleared.
        if (shape.WrapType != WrapType.Inline)
        {
            return null;
        }
        shape.Stroke.Visible = false;
        shape.Fill.Visible = false;
        shape.GetChildNodes(NodeType.Any, false).Clear();
        return shape;
    }
}
