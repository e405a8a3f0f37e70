/*
 * Declares the drawing surface a metafile renderer must implement: shape outlines and fills, lines
 * and paths, points, text, images, clipping, containers, layers, state save and restore, transform
 * and clip resets, and anti-aliasing. Six virtual lifecycle hooks have empty bodies, so subclasses
 * override only the ones they need. They cover recording start and end, bounds and viewport
 * changes, flush and reset.
 */
using System.Drawing;

internal abstract class MetafileRendererBase
{
    /// <summary>
    /// Arc and pie methods take the bounding rectangle plus start and end points rather than
    /// angles.
    /// </summary>
    internal abstract void DrawArc(RectangleF rect, PointF startPoint, PointF endPoint);
    internal abstract void DrawPie(RectangleF rect, PointF startPoint, PointF endPoint);
    internal abstract void DrawEllipse(RectangleF rect);
    [PortingHint(true)]
    internal abstract void DrawString(PointF point, string text);
    internal abstract void FillEllipse(RectangleF rect);
    internal abstract void DrawImage(GlyphRegionMap image, StrokeStyle stroke, BrushDescriptor brush);
    internal abstract void DrawPoint(PointF point);
    internal abstract void FillPie(RectangleF rect, PointF startPoint, PointF endPoint);
    internal abstract void DrawPolygon(PointF[] points);
    internal abstract void DrawLines(PointF[] points);
    internal abstract void FillPolygon(PointF[] points);
    /// <summary>
    /// Takes several point sequences in one call, one inner array per path.
    /// </summary>
    internal abstract void DrawPaths(PointF[][] paths);
    internal abstract void FillPaths(PointF[][] paths);
    internal abstract void FillRectangle(RectangleF rect);
    internal abstract void DrawRectangleWithSize(RectangleF rect, SizeF size);
    internal abstract void DrawStringWithFormat(PointF point, ArgbColor color);
    [PortingHint(true)]
    internal abstract void DrawImageData(RectangleF destination, RectangleF source, byte[] data);
    [PortingHint(true)]
    internal abstract void DrawTextAt(PointF point, string text);
    internal abstract void ClipRectangle(RectangleF rect);
    [PortingHint(true)]
    internal abstract void DrawTransformedImage(RectangleF destination, RectangleF source, TransformMatrix transform, ArgbColor color, RasterOperation operation, byte[] data);
    internal abstract void BeginContainer();
    internal abstract void EndContainer();
    internal abstract void SaveState();
    internal abstract void RestoreState();
    internal abstract void ResetTransform();
    internal abstract void ResetClip();
    internal abstract void BeginLayer();
    internal abstract void SetClip(Font2 font);
    internal abstract void SetBrush(Region2 region);
    public abstract void SetAntiAlias(bool value);

    /// <summary>
    /// The hook bodies are empty, so calling them on a renderer that does not override them does
    /// nothing.
    /// </summary>
    [PortingHint(true)]
    internal virtual void OnBeginRecording()
    {
    }

    internal virtual void OnEndRecording()
    {
    }

    internal virtual void OnBoundsChanged(RectangleF bounds)
    {
    }

    internal virtual void OnViewportChanged(RectangleF viewport)
    {
    }

    internal virtual void OnFlush()
    {
    }

    internal virtual void OnReset()
    {
    }
}
