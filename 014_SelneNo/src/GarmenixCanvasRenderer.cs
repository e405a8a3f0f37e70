/*
 * Turns canvas, path and glyph nodes into calls on a GraphicsRenderPipeline, keeping a stack of
 * combined transforms and a segmentKind flag for the current path. SetCanvasSize pushes the base
 * scale and must run first, because PushTransform combines each styled node's transform with the
 * stack top and PopTransform removes it again. segmentKind is None after EndPath or
 * ResetPathState, and becomes Closed when a closed figure or path first restores the builder's
 * state. After any polyline or Bezier is drawn it is Open, and the pipeline receives the kind in
 * force before each draw.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Aspose.Rendering;

internal sealed class GarmenixCanvasRenderer
{
    private readonly FloatEntityWriter writer;
    private readonly GraphicsStateBuilder stateBuilder;
    private readonly GraphicsRenderPipeline pipeline;
    private readonly Stack<Transform2D> transforms;
    private SegmentKind segmentKind;

    public void SetCanvasSize(SizeF size)
    {
        SizedHandle scale = ScaleFactory.CreateScale(size);
        writer.SetLeadingValue(scale.GetSize().Width);
        writer.SetTrailingValue(scale.GetSize().Height);
        transforms.Push(scale.GetHandle());
    }

    public void PushTransform(IPathProvider node)
    {
        if (node.GetStyle() != null)
        {
            Transform2D transform = CombineWithCurrent(node.GetStyle());
            transforms.Push(transform);
            pipeline.SetTransform(transform);
        }
    }

    public void PopTransform(IPathProvider node)
    {
        if (node.GetStyle() != null)
        {
            // With a following sibling the pipeline transform is left as it is; only the last
            // sibling restores the parent's transform.
            bool restore = !GarmenixNodeHelper.HasNextSibling(node);
            PopAndRestore(restore);
        }
    }

    public void BeginGroup()
    {
        pipeline.SetTransform(new Transform2D());
    }

    public void ApplyCanvasClip(GarmenixCanvas canvas, RenderVisitor visitor)
    {
        if (canvas.GetPath() != null && canvas.GetPath().GetSegmentCount() > 0)
        {
            canvas.GetPath().Visit(visitor);
            pipeline.EndDrawing();
        }
    }

    public void EndCanvasClip(GarmenixCanvas canvas)
    {
        if (canvas.GetPath() != null && canvas.GetPath().GetSegmentCount() > 0)
        {
            pipeline.ClosePath();
        }
    }

    public void DrawGlyphs(GarmenixGlyphs glyphs)
    {
        pipeline.DrawGlyphs(glyphs);
    }

    public void ResetPathState()
    {
        segmentKind = SegmentKind.None;
    }

    public void BeginFigure(GarmenixPathFigure figure)
    {
        // The guard runs RestoreState once for a run of closed figures or paths, not again while
        // segmentKind is still Closed.
        if (figure.IsClosed() && segmentKind != SegmentKind.Closed)
        {
            stateBuilder.RestoreState();
            segmentKind = SegmentKind.Closed;
        }
    }

    public void EndPath()
    {
        stateBuilder.BeginPath();
        segmentKind = SegmentKind.None;
    }

    public void BeginPath(GarmenixPath path)
    {
        if (path.IsClosed() && segmentKind != SegmentKind.Closed)
        {
            stateBuilder.RestoreState();
            segmentKind = SegmentKind.Closed;
        }
    }

    public void StrokePath(GarmenixPath path)
    {
        if (path.GetGeometry() != null)
        {
            pipeline.FillPath(path.GetGeometry(), path.GetFillMode());
        }
    }

    public void FillPath(GarmenixPath path)
    {
        if (path.GetStroke() != null)
        {
            pipeline.BeginStroke(path.GetStroke());
        }
    }

    public void DrawPoints(List<PointF> points)
    {
        pipeline.DrawPolyline(points, segmentKind);
        // The kind is passed before it is set to Open, so only the first draw after a reset or
        // restore sees None or Closed.
        segmentKind = SegmentKind.Open;
    }

    public void DrawPathData(BezierSegment3 segment)
    {
        pipeline.DrawBezier(segment, segmentKind);
        segmentKind = SegmentKind.Open;
    }

    public void DrawImage(PointF location, SizeF size, byte[] data)
    {
        pipeline.DrawImage(location, size, data);
    }

    public void DrawImage(PointF location, SizeF size, Stream data)
    {
        pipeline.DrawImage(location, size, data);
    }

    public void Flush()
    {
        pipeline.FlushText();
    }

    private Transform2D CombineWithCurrent(Transform2D transform)
    {
        // Starts from a Clone() of the top entry and prepends the node's transform to it.
        Transform2D result = transforms.Peek().Clone();
        result.Multiply(transform, MatrixOrder.Prepend);
        return result;
    }

    private void PopAndRestore(bool restore)
    {
        // Peek after Pop needs an entry below, which the base scale pushed by SetCanvasSize
        // provides.
        transforms.Pop();
        if (restore)
        {
            pipeline.SetTransform(transforms.Peek());
        }
    }
}
