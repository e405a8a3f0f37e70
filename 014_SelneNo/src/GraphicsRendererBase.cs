/*
 * Abstract contract for a drawing backend: derived renderers must implement every abstract
 * primitive, fill, state and group method, while Flush, Save, ClipToRectangle, IntersectClip,
 * Restore and Reset are virtual no-ops they may override. The base holds no state and calls none
 * of its own members, so it enforces no order of calls.
 */
using System.Drawing;

internal abstract class GraphicsRendererBase
{
    internal abstract void DrawArc(RectangleF bounds, PointF start, PointF end);
    internal abstract void DrawPie(RectangleF bounds, PointF start, PointF end);
    internal abstract void DrawEllipse(RectangleF bounds);
    [PortingFlag(true)]
    internal abstract void DrawString(PointF location, string text);
    internal abstract void DrawRectangle(RectangleF bounds);
    internal abstract void DrawImage(RegionRecord region, PenStyle2 pen, BrushBase brush);
    internal abstract void DrawPoint(PointF point);
    internal abstract void DrawChord(RectangleF bounds, PointF start, PointF end);

    internal abstract void DrawPolygon(PointF[] points);
    internal abstract void DrawPolyline(PointF[] points);
    internal abstract void DrawCurve(PointF[] points);
    internal abstract void DrawPolyPolygon(PointF[][] polygons);
    internal abstract void DrawPolyBezier(PointF[][] curves);
    internal abstract void FillRectangle(RectangleF bounds);
    internal abstract void DrawRoundedRectangle(RectangleF region, SizeF offset);
    internal abstract void DrawImageAt(PointF location, ArgbColor color);

    [PortingFlag(true)]
    internal abstract void DrawImageRect(RectangleF destination, RectangleF source, byte[] data);

    [PortingFlag(true)]
    internal abstract void DrawText(PointF location, string text);

    internal abstract void FillEllipse(RectangleF bounds);
    [PortingFlag(true)]
    internal abstract void DrawFramedImage(RectangleF destination, RectangleF source, Transform2D transform, ArgbColor color, RasterOperation operation, byte[] data);

    /// <summary>
    /// BeginDraw and EndDraw, like BeginGroup and EndGroup, are separate abstract calls; nothing
    /// here pairs them, so matching them is left to callers and implementations.
    /// </summary>
    internal abstract void BeginDraw();
    internal abstract void EndDraw();

    /// <summary>
    /// ResetState, SaveState and RestoreState must be implemented, unlike the virtual Save, Restore
    /// and Reset below, whose empty defaults do nothing.
    /// </summary>
    internal abstract void ResetState();
    internal abstract void SaveState();
    internal abstract void RestoreState();
    internal abstract void BeginGroup();
    internal abstract void EndGroup();

    internal abstract void SetBrush(RegionMode mode);
    internal abstract void SetTransform(FillRuleMode mode);

    public abstract void SetAntialias(bool enabled);

    /// <summary>
    /// Protected, so only derived renderers can be constructed.
    /// </summary>
    protected GraphicsRendererBase()
    {
    }

    [PortingFlag(true)]
    internal virtual void Flush()
    {
    }

    internal virtual void Save()
    {
    }

    internal virtual void ClipToRectangle(RectangleF bounds)
    {
    }

    internal virtual void IntersectClip(RectangleF bounds)
    {
    }

    internal virtual void Restore()
    {
    }

    internal virtual void Reset()
    {
    }
}
