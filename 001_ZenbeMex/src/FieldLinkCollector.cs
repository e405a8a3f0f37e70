/*
 * Walks a layout tree and collects drawing shapes whose stroke is of texture kind, then swaps each
 * one for a group that draws the loaded image as tiles. Replacement happens only after Accept
 * returns, so the tree is not altered while the visitor walks it. A shape whose image fails to
 * load stays in place unchanged.
 */
using System.Collections.Generic;

internal sealed class FieldLinkCollector : NodeVisitor2
{
    private List<DrawingShape> shapes = new List<DrawingShape>();

    private FieldLinkCollector()
    {
    }

    public static void ProcessDocument(LayoutNode2 node)
    {
        FieldLinkCollector collector = new FieldLinkCollector();
        node.Accept(collector);
        ReplaceCollectedShapes(collector);
    }

    private static void ReplaceCollectedShapes(FieldLinkCollector collector)
    {
        foreach (DrawingShape shape in collector.shapes)
        {
            GroupShape4 replacement = ResolveField(shape);
            if (replacement != null)
            {
                // Removing and inserting at the same index keeps the replacement in the shape's
                // position among its siblings.
                CompositeNode4 parent = shape.GetParentNode();
                int index = parent.IndexOfChild(shape);
                parent.RemoveChildAt(index);
                parent.InsertChild(index, replacement);
            }
        }

        // The list is dropped after use, so a collector serves one pass only.
        collector.shapes = null;
    }

    /// <summary>
    /// Filtering on texture kind here is what lets the GradientBrush cast in ResolveField hold.
    /// </summary>
    public override void VisitField(DrawingShape shape)
    {
        if (shape.GetStroke() != null && shape.GetStroke().GetShapeKind() == ShapeKind5.Texture)
        {
            shapes.Add(shape);
        }
    }

    public static GroupShape4 ResolveField(DrawingShape shape)
    {
        GradientBrush brush = (GradientBrush)shape.GetStroke();
        ImageLoadResult result = BrushImageLoader.Load(brush, brush.GetSource());
        if (result.IsLoaded())
        {
            // Tiles the image over the shape's path using only the brush's first tile entry.
            GroupShape4 tiles = RectangleTiling.CreateTiledPage(result.GetImage(), shape.GetPath(), brush.GetTiles()[0]);
            GroupShape4 group = new GroupShape4(null);
            group.Transform(shape.GetFirst());
            group.SecondaryPath(shape.GetSecond());
            GroupShape4 inner = new GroupShape4(null);
            inner.AppendChild(tiles);
            inner.SecondaryPath(shape.GetPath().GetBoundingPath());
            group.AppendChild(inner);
            if (!IsInvisible(shape.GetFill()))
            {
                DrawingShape outline = new DrawingShape(shape.GetPath().GetBoundingPath());
                outline.SetFill(shape.GetFill());
                group.AppendChild(outline);
            }

            return group;
        }

        return null;
    }

    private static bool IsInvisible(AnchorResult anchor)
    {
        return anchor == null || anchor.IsEmpty();
    }

    private static bool IsInvisible(StrokeStyle style)
    {
        return style == null || IsInvisible(style.GetAnchor());
    }
}
