/*
 * Decides how each shape met during document traversal is written out. Shapes holding an OLE
 * control go to the visitor as content elements. Top-level visible shapes in a chain of wrap-none
 * shapes that ends at a page break, or at a section end before a new page, are buffered in
 * pendingShapes and later written together as one positioned group. Other top-level visible shapes
 * are visited directly or exported. VisitShape always returns SkipThisNode, so the caller does not
 * traverse the shape's children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

internal sealed class FloatingShapeVisitor
{
    internal FloatingShapeVisitor(DocumentVisitorBase visitor, ShapeExporter exporter, ParagraphWriterBase writer)
    {
        this.visitor = visitor;
        this.exporter = exporter;
        this.writer = writer;
        this.pendingShapes = new List<ShapeBase>();
    }

    internal static bool IsWrappedNone(ShapeBase shape)
    {
        return shape.WrapType == ZenbeMex.Drawing.WrapType.None;
    }

    internal VisitorAction VisitShape(ShapeBase shape)
    {
        // feoo gates the lookup; when it is false, element stays null.
        ContentElement element = (shape.feoo() ? shape.feqf().asal().OleControl : null) as ContentElement;
        if (element != null)
        {
            visitor.VisitContentElement(element);
        }
        else if (IsInPageEndingChain(shape))
        {
            if (IsTopLevelVisible(shape))
            {
                pendingShapes.Add(shape);
            }
            // The group is flushed when this shape closes the chain, even if the shape itself was
            // not buffered. With nothing buffered, a 0 by 0 position and a reset are still
            // emitted.
            if (IsFollowedByPageBreak(shape) || IsLastInSection(shape))
            {
                this.FlushGroup();
            }
        }
        else if (IsTopLevelVisible(shape))
        {
            if (shape.feoq())
            {
                this.VisitDirectly(shape as Shape);
            }
            else
            {
                exporter.ExportShape(shape);
            }
        }
        return VisitorAction.SkipThisNode;
    }

    internal static bool IsTopLevelVisible(ShapeBase shape)
    {
        return shape.IsTopLevel && !shape.Hidden && !shape.Font.Hidden;
    }

    internal static bool IsPositionedRelativeToText(ShapeBase shape)
    {
        // Shapes positioned relative to a character are excluded, as are shapes in a page-ending
        // chain.
        return shape.RelativeHorizontalPosition != RelativeHorizontalPosition.Character && !IsInPageEndingChain(shape);
    }

    private static bool IsInPageEndingChain(ShapeBase shape)
    {
        ShapeBase shapeBase = shape;
        // Follows consecutive wrap-none siblings, skipping bookmark markers. The first sibling
        // that is not a wrap-none shape ends the walk with false.
        while (shapeBase != null && IsWrappedNone(shapeBase))
        {
            if (IsFollowedByPageBreak(shapeBase) || IsLastInSection(shapeBase))
            {
                return true;
            }
            Node nextSibling = shapeBase.NextSibling;
            while (nextSibling != null && (nextSibling.NodeType == NodeType.BookmarkStart || nextSibling.NodeType == NodeType.BookmarkEnd))
            {
                nextSibling = nextSibling.NextSibling;
            }
            shapeBase = nextSibling as ShapeBase;
        }
        return false;
    }

    private static bool IsFollowedByPageBreak(ShapeBase shape)
    {
        Node nextSibling = shape.NextSibling;
        while (nextSibling != null && (nextSibling.NodeType == NodeType.BookmarkStart || nextSibling.NodeType == NodeType.BookmarkEnd))
        {
            nextSibling = nextSibling.NextSibling;
        }
        Run run = nextSibling as Run;
        // Only a run whose text begins with the page break character counts, and bookmark nodes in
        // between are skipped.
        return run != null && run.Text.StartsWith(ControlChar.PageBreak, StringComparison.Ordinal);
    }

    private static bool NextSectionStartsNewPage(Section section)
    {
        // When fgzi is false, the next sibling is read as a Section, which must start on a new,
        // even or odd page.
        return !section.fgzi() && (((Section)section.NextSibling).PageSetup.SectionStart == SectionStart.NewPage || ((Section)section.NextSibling).PageSetup.SectionStart == SectionStart.EvenPage || ((Section)section.NextSibling).PageSetup.SectionStart == SectionStart.OddPage);
    }

    private static bool IsLastInSection(ShapeBase shape)
    {
        Section section = (Section)shape.GetAncestor(NodeType.Section);
        if (!NextSectionStartsNewPage(section))
        {
            return false;
        }
        // Walks forward in pre-order within the section, skipping bookmarks; if no node follows,
        // the shape ends the section.
        Node node = shape.NextPreOrder(section);
        while (node != null && (node.NodeType == NodeType.BookmarkStart || node.NodeType == NodeType.BookmarkEnd))
        {
            node = node.NextPreOrder(section);
        }
        if (node == null)
        {
            return true;
        }
        // Otherwise the shape still counts as last only if it has no fgzh, its paragraph's fgzh is
        // a composite node, and nothing follows that node in the section.
        CompositeNode compositeNode = shape.GetAncestor(NodeType.Paragraph).fgzh() as CompositeNode;
        return compositeNode != null && shape.fgzh() == null && compositeNode.NextPreOrder(section) == null;
    }

    /// <summary>
    /// Returns the largest right and bottom extents of the buffered shapes, measured from zero.
    /// Example: shapes at (10, 20) sized 100 by 50 and at (80, 0) sized 40 by 30 give 120 by 70,
    /// and an empty buffer gives 0 by 0.
    /// </summary>
    private SizeF GetGroupSize()
    {
        float a = 0f;
        float a2 = 0f;
        for (int i = 0; i < pendingShapes.Count; i++)
        {
            ShapeBase shapeBase = pendingShapes[i];
            ZenbeMex.Rendering.ShapeRenderer shapeRenderer = shapeBase.GetShapeRenderer();
            a = (float)Math.Max(a, ShapePositionCalculator.GetHorizontalOffset(shapeBase) + shapeRenderer.SizeInPoints.Width);
            a2 = (float)Math.Max(a2, ShapePositionCalculator.GetVerticalOffset(shapeBase) + shapeRenderer.SizeInPoints.Height);
        }
        return new SizeF(a, a2);
    }

    private void FlushGroup()
    {
        SizeF sizeF = this.GetGroupSize();
        // The position must be set before the shapes are exported and reset after them. Math.Round
        // rounds halves to even, so 120.5 becomes 120.
        visitor.VisitPosition(Math.Round((double)sizeF.Width), Math.Round((double)sizeF.Height));
        for (int i = 0; i < pendingShapes.Count; i++)
        {
            ShapeBase node = pendingShapes[i];
            exporter.ExportShape(node);
        }
        visitor.VisitReset();
        // Clearing starts a fresh group for the next chain.
        pendingShapes.Clear();
    }

    private void VisitDirectly(Shape shape)
    {
        // cbvr on the paragraph writer runs before the visitor handles the shape.
        writer.cbvr();
        visitor.VisitShape(shape);
    }

    [ZenbeMex.XAttr.LinkAttribute]
    private readonly DocumentVisitorBase visitor;

    private readonly ShapeExporter exporter;

    private readonly ParagraphWriterBase writer;

    private readonly List<ShapeBase> pendingShapes;
}
