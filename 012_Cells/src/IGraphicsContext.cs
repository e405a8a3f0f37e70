/*
 * Disposable drawing-surface contract built on System.Drawing types. It reads and sets scale
 * values, page unit, smoothing, text hint, clip region, transform matrix and color, then draws
 * lines, paths, rectangles, images and text. Set is overloaded by argument type, so the value
 * passed picks which setting changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal interface IGraphicsContext : IDisposable
{
    float Scale();

    float Dpi();

    GraphicsUnit PageUnit();

    void Set(GraphicsUnit unit);

    float PixelOffset();

    void Set(float dpi);

    SmoothingMode Smoothing();

    void Set(SmoothingMode mode);

    TextRenderingHint TextHint();

    void Set(TextRenderingHint hint);

    Region Clip();

    void Set(Region region);

    void Combine(RectangleF rect, CombineMode comb);

    void Combine(GraphicsPath path, CombineMode comb);

    Matrix Transform();

    void Set(Matrix m);

    void Set(float x, float y);

    void MultiplyBy(float x, float y);

    void MultiplyBy(Matrix m);

    void Set(Color c);

    void DrawLine(Pen pen, PointF p, PointF q);

    void DrawPath(Pen pen, GraphicsPath path);

    void FillPath(Brush b, GraphicsPath path);

    void FillRectangle(Brush b, Rectangle r);

    void DrawImage(Image i, float r, float q, float r1, float q1);

    void DrawText(string s, Font font, Brush brush, PointF point, StringFormat format);

    /// <summary>
    /// GraphicsState is the System.Drawing snapshot type that Graphics.Save returns and
    /// Graphics.Restore accepts, so pair each call with Restore.
    /// </summary>
    GraphicsState SavedState();

    void Restore(GraphicsState state);

    IntPtr NativeHandle();

    void Attach(IntPtr context);
}
