/*
 * SinglePointPath keeps one anchor point, read from aghx().clye() in ywp, and builds a PathFigure
 * from a given point and that anchor. SelectionTrimmer copies a selection into a detached scratch
 * section: content moves at a marker run with this class as the merger, and each moved node is
 * filtered. Afterwards, later paragraphs and tables are folded into the first paragraph. Once a
 * page-break run is seen, every later node is rejected and the result becomes a bold "[Page
 * Break]" run.
 */
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Tables;

/// <summary>
/// The coordinates.</summary>
internal sealed class SinglePointPath : PointPathBase
{
    /// <summary>
    /// Until ywp runs, _anchor holds the default PointF.
    /// </summary>
    private PointF _anchor;

    public SinglePointPath() { }

    protected override void ywp()
    {
        SetAnchor(aghx().clye());
    }

    protected override PathFigure BuildPath(PointF pointofRotation)
    {
        PathFigure polygonSummary = new PathFigure(1);
        polygonSummary.eqjs(pointofRotation, GetAnchor());
        return polygonSummary;
    }

    public override bool IsClosed()
    {
        return false;
    }

    public override bool HasArea()
    {
        return true;
    }

    public PointF GetAnchor()
    {
        return _anchor;
    }

    private void SetAnchor(PointF value)
    {
        _anchor = value;
    }
}

internal sealed class SelectionTrimmer : INodeMerger
{
    private readonly DocumentBase _document;
    private readonly Body _body;
    private readonly Run _marker;
    private bool _hasPageBreak;

    /// <summary>
    /// The section, its body and the false clone of the start paragraph are never inserted into the
    /// document here. The empty marker Run is the target for NodeMover.avxu.
    /// </summary>
    private SelectionTrimmer(Paragraph paragraph)
    {
        _document = paragraph.Document;

        Section section = new Section(_document);
        _body = section.AppendChild<Body>(new Body(_document));
        Paragraph tempPara = (Paragraph)_body.AppendChild(paragraph.Clone(false));
        _marker = tempPara.AppendChild<Run>(new Run(_document));

    }

    /// <summary>
    /// Returns a range of content around the specified selection.</summary>
    /// 
    /// <param name="range">The target selection.</param>
    /// <returns>A range.</returns>
    internal static NodeRange TrimSelection(Selection range)
    {
        if (range == null)
            return null;

        SelectionTrimmer visitor = new SelectionTrimmer(range.dnof().Start.ParentParagraph);
        // Moving and filtering come first because they may set the page-break flag, which
        // FlattenBody and CreateResult both read.
        visitor.MoveRange(range.dnoe());
        visitor.FlattenBody();

        return visitor.CreateResult();
    }

    private void MoveRange(NodeRange range)
    {
        NodeMover.avxu(range, _marker, this);
        _marker.Remove();
    }

    private void FlattenBody()
    {
        if (_hasPageBreak)
            return;

        foreach (Node node in _body.GetChildNodes(NodeType.Any, false))
        {
            if (this.FlattenNode(node))
                node.Remove();
        }
    }

    private bool FlattenNode(Node node)
    {
        // The first paragraph is the target of every merge, so it is never flattened or removed.
        if (node == _body.FirstParagraph)
            return false;

        switch (node.NodeType)
        {
            case NodeType.Table:
                return FlattenTable((Table)node);
            case NodeType.Paragraph:
                return MergeParagraph((Paragraph)node);
        }

        return false;
    }

    private bool MergeParagraph(Paragraph para)
    {
        _body.FirstParagraph.fcuu(para.FirstChild, null, null);
        return true;
    }

    private bool FlattenTable(Table table)
    {
        foreach (Row row in table.Rows)
        {
            foreach (Node cell in row.Cells)
            {
                // Results for cell content are ignored: paragraphs merge into the first paragraph
                // and nested tables flatten. Only FlattenBody removes the table, after true is
                // returned.
                foreach (Node node in ((Cell)cell).GetChildNodes(NodeType.Any, false))
                    FlattenNode(node);

                // Insert cell separator.
                _body.FirstParagraph.AppendChild<Run>(new Run(_document, ControlChar.Cell));
            }

            // Insert row separator.
            if (!row.IsLastRow)
                _body.FirstParagraph.AppendChild<Run>(new Run(_document, ControlChar.Cell));
        }

        return true;
    }

    private NodeRange CreateResult()
    {
        if (_hasPageBreak)
        {
            Run run = new Run(_document, "[Page Break]");
            run.Font.Bold = true;

            return new NodeRange(run, run);
        }
        else
        {
            Paragraph para = _body.FirstParagraph;
            return FieldRules.CreateNodeRange(para, para);
        }
    }

    Node INodeMerger.Merge(Node source, Node node, bool checkChildren, INodeObserver observer)
    {
        return this.ProcessNode(node, checkChildren);
    }

    private bool CheckPageBreak(Node node)
    {
        // After a page break every node is rejected, the break run included. Non-runs and other
        // runs pass.
        if (_hasPageBreak)
            return false;

        Run run = node as Run;
        if (run == null)
            return true;

        if (run.Text != ControlChar.PageBreak)
            return true;

        _hasPageBreak = true;
        return false;
    }

    private Node ProcessNode(Node node, bool checkChildren)
    {
        if (!CheckPageBreak(node))
            return null;

        switch (node.NodeType)
        {
            case NodeType.Run:
                return StripLineBreaks((Run)node);
            case NodeType.Shape:
                return PrepareShape((Shape)node);
        }

        // A child rejected with null is removed, so page breaks, later nodes and non-inline shapes
        // are dropped inside composites too.
        if (checkChildren && node.IsComposite)
        {
            // force to process all child node
            foreach (Node child in ((CompositeNode)node).GetChildNodes(NodeType.Any, false))
                if (ProcessNode(child, true) == null)
                    child.Remove();
        }

        return node;
    }

    private static Run StripLineBreaks(Run span)
    {
        // Strip manual line breaks.
        span.Text = span.Text.Replace(ControlChar.LineBreak, string.Empty);
        return span;
    }

    private static Shape PrepareShape(Shape shape)
    {
        // Non-inline shapes are rejected; inline ones keep their place but lose visible stroke,
        // fill and direct children.
        if (shape.WrapType != WrapType.Inline)
            return null;

        shape.Stroke.Visible = false;
        shape.Fill.Visible = false;
        shape.GetChildNodes(NodeType.Any, false).Clear();

        return shape;
    }
}
