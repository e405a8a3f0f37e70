/*
 * Wraps a GDI+ Graphics opened on an image so callers can switch quality modes, set transforms and
 * draw fills, images, lines and text. The constructor records the text rendering hint,
 * interpolation mode, transform and clip. Dispose writes those back before disposing the Graphics,
 * so every drawing call has to happen between construction and Dispose. Each text method builds
 * one Font from a FontRun with a short-lived FontRegistry2 and disposes both before returning.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using ZenbeMex;

#pragma warning disable 1591

/// <summary>
/// The image given to the constructor is only drawn on and never disposed; this object owns the
/// Graphics plus the Matrix and Region it saves.
/// </summary>
internal sealed class GraphicsScope : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Graphics graphics;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly global::System.Drawing.Text.TextRenderingHint savedTextRenderingHint;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly global::System.Drawing.Drawing2D.InterpolationMode savedInterpolationMode;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private global::System.Drawing.Drawing2D.Matrix savedTransform;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Region savedClip;
    /// <summary>
    /// Gets the image from the holder once, then behaves exactly like the Image constructor.
    /// </summary>
    public GraphicsScope(DisposableImageHolder holder) : this(holder.GetImage())
    {

    }
    public GraphicsScope(Image image)
    {
        graphics = Graphics.FromImage(image);
        savedTextRenderingHint = graphics.TextRenderingHint;
        savedInterpolationMode = graphics.InterpolationMode;
        // Graphics.Transform and Graphics.Clip return new Matrix and Region objects, so these
        // saved copies are not changed by later drawing and have to be disposed in Dispose.
        savedTransform = graphics.Transform;
        savedClip = graphics.Clip;
    }
    public void Dispose()
    {
        // graphics is set to null at the end, so a second Dispose or Close call skips all
        // restoring and disposal.
        if (graphics != null)
        {
            // The saved Region is applied before it is disposed, because the setter reads it; the
            // transform below follows the same order.
            graphics.Clip = savedClip;
            if (savedClip != null)
            {
                savedClip.Dispose();
                savedClip = null;
            }
            graphics.Transform = savedTransform;
            if (savedTransform != null)
            {
                savedTransform.Dispose();
                savedTransform = null;
            }
            graphics.InterpolationMode = savedInterpolationMode;
            graphics.TextRenderingHint = savedTextRenderingHint;
            graphics.Dispose();
            graphics = null;
        }
    }
    public void Close()
    {
        Dispose();
    }
    /// <summary>
    /// Same effect as SetTextGridFit; both set AntiAliasGridFit.
    /// </summary>
    public void UseTextGridFit()
    {
        SetTextGridFit();
    }
    public void UseHighQualitySmoothing()
    {
        graphics.SmoothingMode = global::System.Drawing.Drawing2D.SmoothingMode.HighQuality;
    }
    public void SetTextGridFit()
    {
        graphics.TextRenderingHint = global::System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
    }
    /// <summary>
    /// Overrides any earlier text hint, so calling this after SetTextGridFit replaces grid fitting
    /// with plain anti-aliasing.
    /// </summary>
    public void UseAntiAlias()
    {
        graphics.SmoothingMode = global::System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        graphics.TextRenderingHint = global::System.Drawing.Text.TextRenderingHint.AntiAlias;
    }
    public void UseHighQualityInterpolation()
    {
        graphics.InterpolationMode = global::System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
    }
    public void UseNearestNeighborInterpolation()
    {
        graphics.InterpolationMode = global::System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
    }
    public void DisableSmoothing()
    {
        graphics.SmoothingMode = global::System.Drawing.Drawing2D.SmoothingMode.None;
    }
    /// <summary>
    /// Uses the default Prepend order, so the scale applies to coordinates before any transform
    /// already set.
    /// </summary>
    public void Scale(float factor)
    {
        graphics.ScaleTransform(factor, factor);
    }
    /// <summary>
    /// Scales the source box uniformly so it fits inside the target box, multiplies by factor and
    /// centres it. For source 200x100, target 400x400 and factor 0.5, scaleX is 2, scaleY is 4 and
    /// scale is 2 * 0.5 = 1. A zero source side gives an infinite float ratio, so the other ratio
    /// wins the minimum.
    /// </summary>
    public void ScaleToFit(float sourceWidth, float sourceHeight, float targetWidth, float targetHeight, float offsetX, float offsetY, float factor)
    {
        float scaleX = targetWidth / sourceWidth;
        float scaleY = targetHeight / sourceHeight;
        float scale = (scaleX < scaleY ? scaleX : scaleY) * factor;
        // Each call prepends, so a point is first shifted by minus the source centre, then scaled,
        // then moved to the target centre; in the example the source centre (100,50) lands on
        // (200,200).
        graphics.TranslateTransform(targetWidth / 2f, targetHeight / 2f);
        graphics.ScaleTransform(scale, scale);
        graphics.TranslateTransform(-sourceWidth / 2f, -sourceHeight / 2f);
    }
    /// <summary>
    /// Converts through color.azgv() and reuses the brush-per-call path of FillColorRectangle.
    /// </summary>
    public void FillRectangleByColorSource(ColorValue color, float x, float y, float width, float height)
    {
        this.FillColorRectangle(color.azgv(), x, y, width, height);
    }
    public void FillColorRectangle(Color color, float x, float y, float width, float height)
    {
        // A new SolidBrush per call, released in finally even if FillRectangle throws.
        Brush brush = new SolidBrush(color);
        try
        {
            graphics.FillRectangle(brush, x, y, width, height);
        }
        finally
        {
            ((IDisposable)brush).Dispose();
        }
    }
    public void FillRectangleWithBrush(AnchorResult fill, RectangleF bounds)
    {
        graphics.FillRectangle(BrushFactory.aeoa(fill, bounds), bounds);
    }
    public void DrawImageRegion(Bitmap2 image, Rectangle source, Rectangle destination)
    {
        graphics.DrawImage((Image)image.efjh(), destination, source, GraphicsUnit.Pixel);
    }
    public void DrawImageAffine(Bitmap2 image, RectangleF bounds)
    {
        // The three points are the destination's upper-left, upper-right and lower-left corners,
        // so the whole image is stretched onto bounds. A 100x50 image with bounds (10,20,200,100)
        // maps to (10,20), (210,20) and (10,120), a 2x scale on both axes.
        graphics.DrawImage((Image)image.efjh(), new System.Drawing.PointF[]
        {
            bounds.Location,
            new System.Drawing.PointF(bounds.Left + bounds.Width, bounds.Top),
            new System.Drawing.PointF(bounds.Left, bounds.Top + bounds.Height)
        }, (RectangleF)new Rectangle(0, 0, image.GetWidth(), image.GetHeight()), GraphicsUnit.Pixel);
    }
    public void DrawLine(StrokeStyle stroke, float x1, float y1, float x2, float y2)
    {
        graphics.DrawLine(PenFactory.CreatePen(stroke), x1, y1, x2, y2);
    }
    public void DrawText(string text, FontRun run, AnchorResult fill, float x, float y)
    {
        // Created per call and disposed in finally, after the using block has disposed the font
        // built from it.
        FontRegistry2 registry = new FontRegistry2();
        try
        {
            using (Font font = CreateFont(run, registry))
                graphics.DrawString(text, font, BrushFactory.aeoa(fill, RectangleF.Empty), x, y);
        }
        finally
        {
            ((IDisposable)registry).Dispose();
        }
    }
    public void DrawTextInBounds(string text, FontRun run, AnchorResult fill, float left, float top, float right, float bottom, bool trimWithEllipsis)
    {
        FontRegistry2 registry = new FontRegistry2();
        try
        {
            System.Drawing.RectangleF layout = new System.Drawing.RectangleF(left, top, right - left, bottom - top);
            using (StringFormat format = new StringFormat())
            {
                // Without this flag the StringFormat keeps its default character trimming.
                if (trimWithEllipsis)
                {
                    format.Trimming = StringTrimming.EllipsisCharacter;
                }
                using (Font font = CreateFont(run, registry))
                    graphics.DrawString(text, font, BrushFactory.aeoa(fill, RectangleF.Empty), layout, format);
            }
        }
        finally
        {
            ((IDisposable)registry).Dispose();
        }
    }
    /// <summary>
    /// Measures with the same font construction as the draw methods, wrapping at width, through the
    /// Graphics held by this scope.
    /// </summary>
    public SizeF MeasureText(string text, FontRun run, int width)
    {
        FontRegistry2 registry = new FontRegistry2();
        try
        {
            using (Font font = CreateFont(run, registry))
                return GetGraphics().MeasureString(text, font, width);
        }
        finally
        {
            ((IDisposable)registry).Dispose();
        }
    }
    /// <summary>
    /// Returns one Font that the caller must dispose. When the run's style differs from
    /// run.GetFont().claw(), a new Font with the run's style is made from the factory font, and the
    /// factory font is disposed at once.
    /// </summary>
    private static Font CreateFont(FontRun run, FontRegistry2 registry)
    {
        Font font = FontFactory.fbar(run, registry);
        if (run.GetStyle() != run.GetFont().claw())
        {
            Font derived = new Font(font, run.GetStyle());
            font.Dispose();
            font = derived;
        }
        return font;
    }
    /// <summary>
    /// Returns the live Graphics, which is null after Dispose, so callers must not keep it beyond
    /// the scope.
    /// </summary>
    public Graphics GetGraphics()
    {
        return graphics;
    }
}
#pragma warning restore 1591
