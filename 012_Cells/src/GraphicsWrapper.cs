/*
 * Forwards drawing, clipping, transform and state calls one-to-one to a wrapped Graphics, exposing
 * it through IGraphicsContext. Getters and Set overloads, chosen by argument type, read and write
 * the Graphics settings. NativeHandle and Attach must be paired, because Graphics calls made
 * between taking and releasing the device context throw. SavedState and Restore bracket temporary
 * changes, and Dispose disposes the wrapped Graphics.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal sealed class GraphicsWrapper : IGraphicsContext, IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Graphics graphics;

	internal GraphicsWrapper(Graphics graphics)
	{
		this.graphics = graphics;
	}

	/// <summary>
	/// Returns the horizontal resolution in dots per inch.
	/// </summary>
	public float Scale()
	{
		return graphics.DpiX;
	}

	/// <summary>
	/// Returns the vertical resolution in dots per inch.
	/// </summary>
	public float Dpi()
	{
		return graphics.DpiY;
	}

	public GraphicsUnit PageUnit()
	{
		return graphics.PageUnit;
	}

	public void Set(GraphicsUnit unit)
	{
		graphics.PageUnit = unit;
	}

	public SmoothingMode Smoothing()
	{
		return graphics.SmoothingMode;
	}

	public void Set(SmoothingMode mode)
	{
		graphics.SmoothingMode = mode;
	}

	public TextRenderingHint TextHint()
	{
		return graphics.TextRenderingHint;
	}

	public void Set(TextRenderingHint hint)
	{
		graphics.TextRenderingHint = hint;
	}

	public Region Clip()
	{
		return graphics.Clip;
	}

	public void Set(Region region)
	{
		graphics.Clip = region;
	}

	public Matrix Transform()
	{
		return graphics.Transform;
	}

	public void Set(Matrix matrix)
	{
		graphics.Transform = matrix;
	}

	/// <summary>
	/// Returns the page scale, which multiplies coordinates on top of PageUnit.
	/// </summary>
	public float PixelOffset()
	{
		return graphics.PageScale;
	}

	public void Set(float scale)
	{
		graphics.PageScale = scale;
	}

	public void DrawImage(Image image, float x, float y, float width, float height)
	{
		graphics.DrawImage(image, x, y, width, height);
	}

	public void DrawLine(Pen pen, PointF start, PointF end)
	{
		graphics.DrawLine(pen, start, end);
	}

	public void DrawPath(Pen pen, GraphicsPath path)
	{
		graphics.DrawPath(pen, path);
	}

	public void DrawText(string text, Font font, Brush brush, PointF point, StringFormat format)
	{
		graphics.DrawString(text, font, brush, point, format);
	}

	public void FillPath(Brush brush, GraphicsPath path)
	{
		graphics.FillPath(brush, path);
	}

	/// <summary>
	/// Locks the Graphics while its device context is out; the handle must go back through Attach.
	/// </summary>
	public IntPtr NativeHandle()
	{
		return graphics.GetHdc();
	}

	public void MultiplyBy(Matrix matrix)
	{
		graphics.MultiplyTransform(matrix);
	}

	/// <summary>
	/// Releases a handle from NativeHandle, unlocking the Graphics for further calls.
	/// </summary>
	public void Attach(IntPtr hdc)
	{
		graphics.ReleaseHdc(hdc);
	}

	public void Restore(GraphicsState state)
	{
		graphics.Restore(state);
	}

	public GraphicsState SavedState()
	{
		return graphics.Save();
	}

	public void MultiplyBy(float scaleX, float scaleY)
	{
		graphics.ScaleTransform(scaleX, scaleY);
	}

	/// <summary>
	/// Merges the rectangle into the clip by combineMode; Intersect narrows the current clip,
	/// Replace discards it.
	/// </summary>
	public void Combine(RectangleF rectangle, CombineMode combineMode)
	{
		graphics.SetClip(rectangle, combineMode);
	}

	public void Combine(GraphicsPath path, CombineMode combineMode)
	{
		graphics.SetClip(path, combineMode);
	}

	/// <summary>
	/// Composes a translation with the existing transform instead of replacing it.
	/// </summary>
	public void Set(float dx, float dy)
	{
		graphics.TranslateTransform(dx, dy);
	}

	/// <summary>
	/// The caller that passed the Graphics in must not use it after this.
	/// </summary>
	public void Dispose()
	{
		graphics.Dispose();
	}

	/// <summary>
	/// Fills the surface with the color rather than storing it.
	/// </summary>
	public void Set(Color color)
	{
		graphics.Clear(color);
	}

	public void FillRectangle(Brush brush, Rectangle rectangle)
	{
		graphics.FillRectangle(brush, rectangle);
	}
}
