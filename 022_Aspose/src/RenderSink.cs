/// <summary>
/// Declares an abstract drawing target. Subclasses supply shape, path, text and image drawing, path
/// clipping, anti-aliasing and the Begin, Reset, Pause, Resume, Commit, Rollback and Flush
/// controls. The canvas and clip-rectangle hooks at the end are virtual with empty bodies, so a
/// subclass overrides only the ones it supports and callers can invoke them on any sink.
/// </summary>
internal abstract class RenderSink
{
	internal abstract void DrawArc(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end);

	internal abstract void DrawPie(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end);

	internal abstract void FillEllipse(System.Drawing.RectangleF bounds);

	[AutoporterFlag(true)]
	internal abstract void DrawStringAt(System.Drawing.PointF location, string text);

	internal abstract void Reset(System.Drawing.RectangleF bounds);

	internal abstract void DrawImage(RectangleRegionReader reader, StrokeStyle style, BrushBase brush);

	/// <summary>
	/// Receives a single point, so where the segment starts is left to the implementing sink.
	/// </summary>
	internal abstract void DrawLine(System.Drawing.PointF point);

	internal abstract void FillArc(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end);

	internal abstract void DrawLines(System.Drawing.PointF[] points);

	internal abstract void DrawCurve(System.Drawing.PointF[] points);

	internal abstract void DrawPolygon(System.Drawing.PointF[] points);

	internal abstract void FillPaths(System.Drawing.PointF[][] paths);

	internal abstract void DrawPaths(System.Drawing.PointF[][] paths);

	internal abstract void Stroke(System.Drawing.RectangleF bounds);

	internal abstract void DrawRoundRect(System.Drawing.RectangleF bounds, System.Drawing.SizeF cornerSize);

	internal abstract void DrawDot(System.Drawing.PointF point, RgbColor color);

	[AutoporterFlag(true)]
	internal abstract void DrawBitmap(System.Drawing.RectangleF destination, System.Drawing.RectangleF source, byte[] data);

	[AutoporterFlag(true)]
	internal abstract void DrawString(System.Drawing.PointF location, string text);

	internal abstract void Begin(System.Drawing.RectangleF bounds);

	[AutoporterFlag(true)]
	internal abstract void DrawTransformedImage(System.Drawing.RectangleF destination, System.Drawing.RectangleF source, AffineMatrix2 transform, RgbColor color, BlendMode2 blendMode, byte[] data);

	internal abstract void ClearPath();

	internal abstract void ClosePath();

	internal abstract void Pause();

	internal abstract void Resume();

	internal abstract void Commit();

	internal abstract void Rollback();

	internal abstract void Flush();

	internal abstract void ClipToPath(aez path);

	internal abstract void ClipToRegion(elg region);

	public abstract void SetAntiAlias(bool enabled);

	protected RenderSink()
	{
	}

	/// <summary>
	/// These six hooks do nothing by default, so save, restore and clip-rectangle calls have no
	/// effect on a sink that doesn't override them.
	/// </summary>
	[AutoporterFlag(true)]
	internal virtual void ResetCanvas()
	{
	}

	internal virtual void SaveCanvas()
	{
	}

	internal virtual void IntersectClip(System.Drawing.RectangleF bounds)
	{
	}

	internal virtual void ExcludeClip(System.Drawing.RectangleF bounds)
	{
	}

	internal virtual void RestoreCanvas()
	{
	}

	internal virtual void CommitClipState()
	{
	}
}
