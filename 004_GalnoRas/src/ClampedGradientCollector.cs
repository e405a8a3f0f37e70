/*
 * Turns shapes filled with a clamped texture image into groups that draw the image itself, clipped
 * to the shape's outline. Visit only collects qualifying shapes. ApplyGradientFix edits the tree
 * only after Accept returns, and ReplaceFill puts a group in each shape's slot holding clip nodes,
 * a transform node and the image.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class ClampedGradientCollector : NodeVisitor
{
    private readonly List<AnnotationShape> shapes = new List<AnnotationShape>();

    public ClampedGradientCollector()
    {
    }

    /// <summary>
    /// Replaces clamped image fills of the element's shapes with clipped, scaled images.
    /// </summary>
    public static void ApplyGradientFix(DrawingElement2 root, float scale)
    {
        var collector = new ClampedGradientCollector();
        root.Accept(collector);
        List<AnnotationShape> found = collector.shapes;
        if (found.Count == 0)
        {
            return;
        }

        foreach (AnnotationShape shape in found)
        {
            ReplaceFill(shape, scale);
        }
    }

    private static void ReplaceFill(AnnotationShape shape, float scale)
    {
        ElementBase parent = shape.GetParent();
        int index = parent.IndexOf(shape);
        parent.RemoveAt(index);
        CloneableNode group = new CloneableNode();
        parent.Insert(index, group);
        // The transform moves to the group so it covers everything beneath it and is not applied
        // twice. The cast below holds because Visit only collects texture fills.
        group.SetFormat(shape.Format());
        shape.SetFormat(null);
        ElementNode5 fill = (ElementNode5)shape.GetFill();
        shape.SetFill(null);

        CloneableNode current = group;
        // With a visible stroke, the shape is put back without its fill and the image goes into a
        // group inserted before it at index 0, so the stroke draws on top. Without a stroke, the
        // original shape is not put back at all.
        if (shape.GetStyle() != null && !shape.GetStyle().GetStroke().IsEmpty())
        {
            current.Add(shape);
            CloneableNode inner = new CloneableNode();
            current.Insert(0, inner);
            current = inner;
        }

        PathBuilder clip = shape.Target();
        PathBuilder geometry = shape.GetGeometry().Clone();
        current.SetTarget(geometry);
        if (clip != null)
        {
            CloneableNode clipNode = new CloneableNode();
            clipNode.SetTarget(clip);
            current.Add(clipNode);
            current = clipNode;
        }

        RasterMetrics metrics = ImageDecoder.GetMetrics(fill.GetImageData());
        RectangleF source = fill.GetSourceRectangle();
        RelativeBounds bounds;
        // The crop is stored as the fraction cut from each edge. Example: width 200 with source
        // Left 20 and Right 150 gives left 0.1 and right (200-150)/200 = 0.25. An empty source
        // rectangle means no crop.
        if (!source.IsEmpty)
        {
            double left = source.Left / metrics.GetWidth();
            double right = (metrics.GetWidth() - source.Right) / metrics.GetWidth();
            double top = source.Top / metrics.GetHeight();
            double bottom = (metrics.GetHeight() - source.Bottom) / metrics.GetHeight();
            bounds = new RelativeBounds(left, right, top, bottom);
        }
        else
        {
            bounds = new RelativeBounds(0d, 0d, 0d, 0d);
        }

        DrawingShape image = new DrawingShape(PointF.Empty, new SizeF(metrics.GetWidth(), metrics.GetHeight()), fill.GetImageData(), bounds);
        CloneableNode transformNode = new CloneableNode();
        // The image sits at the origin at its pixel size, and the fill transform (or identity when
        // there is none) followed by the scale factor puts it in place.
        transformNode.SetFormat(fill.GetTransform() != null ? fill.GetTransform() : new TransformMatrix());
        transformNode.Format().Scale(scale, scale);
        current.Add(transformNode);
        current = transformNode;
        current.Add(image);
    }

    public override void Visit(AnnotationShape shape)
    {
        if (shape.GetFill() == null || shape.GetFill().GetKind() != BrushKind.Texture)
        {
            return;
        }

        ElementNode5 fill = (ElementNode5)shape.GetFill();
        if (fill.GetWrapMode() != WrapMode.Clamp)
        {
            return;
        }

        // Only partly transparent fills are skipped; an opacity of exactly 0, or of 1 and above,
        // passes.
        if (fill.GetOpacity() > 0f && fill.GetOpacity() < 1f)
        {
            return;
        }

        if (!ImageDecoder.IsSupported(fill.GetImageData()))
        {
            return;
        }

        shapes.Add(shape);
    }
}
