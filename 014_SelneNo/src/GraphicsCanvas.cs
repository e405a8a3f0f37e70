/*
 * Wraps a Graphics object drawn onto an Image and offers setters for smoothing, text hints,
 * interpolation and scale. The text rendering hint found at construction is put back before the
 * Graphics is disposed. Dispose and ReleaseGraphics both leave the wrapped object null.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

internal sealed class GraphicsCanvas : IDisposable
{
    private bool disposed;
    private Graphics graphics;
    private readonly TextRenderingHint originalTextRenderingHint;

    public GraphicsCanvas(Image image)
    {
        graphics = Graphics.FromImage(image);
        // Saved so that ReleaseGraphics can restore it before disposing.
        originalTextRenderingHint = graphics.TextRenderingHint;
    }

    public void Dispose()
    {
        DisposeCore(true);
        GC.SuppressFinalize(this);
    }

    protected void DisposeCore(bool disposing)
    {
        // The disposed flag makes a second Dispose call do nothing.
        if (disposed)
            return;
        ReleaseGraphics();
        disposed = true;
    }

    /// <summary>
    /// Leaves graphics null, so the setters must be called before this or Dispose, and GetGraphics
    /// returns null afterwards.
    /// </summary>
    public void ReleaseGraphics()
    {
        if (graphics != null)
        {
            graphics.TextRenderingHint = originalTextRenderingHint;
            graphics.Dispose();
            graphics = null;
        }
    }

    public void UseHighQualityText()
    {
        UseAntiAliasGridFit();
    }

    public void UseAntiAliasSmoothing()
    {
        graphics.SmoothingMode = SmoothingMode.HighQuality;
    }

    public void UseAntiAliasGridFit()
    {
        graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
    }

    public void UseHighQualityInterpolation()
    {
        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
    }

    public void ScaleCanvas(float scale)
    {
        // ScaleTransform multiplies into the current transform, so calls compound: scaling by 2
        // and then by 1.5 gives 3.
        graphics.ScaleTransform(scale, scale);
    }

    public void FillBackground(ArgbColor color, float x, float y, float width, float height)
    {
        using (Brush solidBrush = new SolidBrush(color.ToDrawingColor()))
            graphics.FillRectangle(solidBrush, 0.0f, 0.0f, width, height);
    }

    public Graphics GetGraphics()
    {
        return graphics;
    }
}
