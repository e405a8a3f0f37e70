/*
 * Draws onto an image through a System.Drawing Graphics. The constructor saves the text rendering
 * hint, interpolation mode, transform and clip, and Dispose puts them back before releasing the
 * Graphics. Setter methods switch smoothing, interpolation and text quality. The drawing methods
 * convert the program's colour, brush, pen, bitmap and font types into GDI+ objects for each call.
 * Text methods create a font loader and a Font on each call and dispose both afterwards. After
 * Dispose the graphics field is null, so the object must not be used for drawing again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

[MetadataAttribute("Manual porting by design.")]
internal sealed class Graphics2 : IDisposable
{
    /// <summary> Initializes a new instance of the <see cref = "Graphics2" /> class.</summary>
    public Graphics2(Image image)
    {
        // Graphics.Transform and Graphics.Clip return copies, so the saved matrix and region are
        // owned here and must be disposed in Dispose.
        this.graphics = Graphics.FromImage(image);
        this.prevTextRenderingHint = graphics.TextRenderingHint;
        this.prevInterpolationMode = graphics.InterpolationMode;
        this.prevTransform = graphics.Transform;
        this.prevClip = graphics.Clip;
    }

    /// <summary> Restores the saved drawing state and releases the underlying graphics.</summary>
    public void Dispose()
    {
        // Nulling graphics at the end turns a second Dispose, or Close after Dispose, into a
        // no-op.
        if (this.graphics != null)
        {
            // The saved region is assigned back before it is disposed, since the assignment still
            // reads it.
            this.graphics.Clip = this.prevClip;
            if (this.prevClip != null)
            {
                this.prevClip.Dispose();
                this.prevClip = null;
            }

            this.graphics.Transform = this.prevTransform;
            if (this.prevTransform != null)
            {
                this.prevTransform.Dispose();
                this.prevTransform = null;
            }

            // These two settings are plain enum values, so they are restored without any disposal.
            this.graphics.InterpolationMode = this.prevInterpolationMode;
            this.graphics.TextRenderingHint = this.prevTextRenderingHint;
            this.graphics.Dispose();
            this.graphics = null;
        }
    }

    /// <summary>
    /// Close is an alias for Dispose.
    /// </summary>
    public void Close()
    {
        Dispose();
    }

    /// <summary>
    /// Same effect as SetTextAntiAliasGridFit.
    /// </summary>
    public void SetTextRendering()
    {
        SetTextAntiAliasGridFit();
    }

    public void SetHighQualitySmoothing()
    {
        this.graphics.SmoothingMode = SmoothingMode.HighQuality;
    }

    public void SetTextAntiAliasGridFit()
    {
        this.graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
    }

    /// <summary>
    /// Sets both the smoothing mode and the text hint, so it replaces an earlier
    /// SetTextAntiAliasGridFit.
    /// </summary>
    public void SetAntiAlias()
    {
        this.graphics.SmoothingMode = SmoothingMode.AntiAlias;
        this.graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
    }

    public void SetHighQualityInterpolation()
    {
        this.graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
    }

    public void SetNearestNeighborInterpolation()
    {
        this.graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
    }

    public void DisableSmoothing()
    {
        this.graphics.SmoothingMode = SmoothingMode.None;
    }

    /// <summary>
    /// Scales both axes by the same factor on top of the current transform, so Scale(2) twice gives
    /// 4x. Dispose restores the saved transform.
    /// </summary>
    public void Scale(float a)
    {
        this.graphics.ScaleTransform(a, a);
    }

    public void FillRectangleFromColorSource(ArgbColor3 b, float x, float y, float width, float height)
    {
        this.FillRectangleWithColor(b.ToColor(), x, y, width, height);
    }

    public void FillRectangleWithColor(Color color, float x, float y, float width, float height)
    {
        // A temporary brush is created per call and disposed as soon as the fill completes.
        using (Brush b = new SolidBrush(color))
        {
            this.graphics.FillRectangle(b, x, y, width, height);
        }
    }

    public void FillRectangleWithBrush(Brush2 brush, RectangleF rect)
    {
        this.graphics.FillRectangle(BrushConverter.ConvertBrush(brush), rect);
    }

    public void DrawBitmap(BitmapCanvas icache, Rectangle src, Rectangle dst)
    {
        // src is a pixel region of the cached bitmap and dst the target rectangle. A 10x10 src
        // drawn into a 20x20 dst is doubled in size.
        this.graphics.DrawImage(icache.GetBitmap(), dst, src, GraphicsUnit.Pixel);
    }

    public void DrawLine(Pen2 p, float x1, float y1, float x2, float y2)
    {
        this.graphics.DrawLine(DashPenFactory.CreatePen(p), x1, y1, x2, y2);
    }

    public void DrawText(System.String value, SizedFont fontSetting, Brush2 brush, float x, float y)
    {
        // The font loader must outlive the Font built from it, so it wraps the inner using.
        using (var fontCache = new PrivateFontLoader())
        {
            using (var font = GetFont(fontSetting, fontCache))
                this.graphics.DrawString(value, font, BrushConverter.ConvertBrush(brush), x, y);
        }
    }

    public void DrawTextInBounds(System.String value,
        SizedFont fontSetting, Brush2 brush, float x, float y, float x2, float y2, bool trimLine)
    {
        using (var fontCache = new PrivateFontLoader())
        {
            // The bounds come from two corners: (10,20) and (110,50) give a 100x30 rectangle.
            var rtf = new RectangleF(x, y, x2 - x, y2 - y);
            using (var strFormat = new StringFormat())
            {
                // With trimLine set, text that overflows the rectangle ends in an ellipsis.
                // Otherwise the default trimming applies.
                if (trimLine) strFormat.Trimming = StringTrimming.EllipsisCharacter;
                using (var font = GetFont(fontSetting, fontCache))
                    this.graphics.DrawString(value, font, BrushConverter.ConvertBrush(brush), rtf, strFormat);
            }
        }
    }

    public SizeF MeasureText(System.String value, SizedFont fontSetting, int maxSize)
    {
        using (var fontCache = new PrivateFontLoader())
        {
            // maxSize is the maximum width the text may wrap within, so the returned height grows
            // with the number of lines.
            using (var font = GetFont(fontSetting, fontCache))
                return this.GetGraphics().MeasureString(value, font, maxSize);
        }
    }

    private static System.Drawing.Font GetFont(SizedFont fontSetting, PrivateFontLoader fontCache)
    {
        var f = FontFactory.CreateFont(fontSetting, fontCache);
        // When the requested style differs from the font file's own style, for example Bold over a
        // Regular file, a styled copy replaces the original. The original is disposed, so the
        // caller always owns exactly one Font.
        if (fontSetting.GetFontStyle() != fontSetting.GetFontFile().GetStyle())
        {
            var derived = new System.Drawing.Font(f, fontSetting.GetFontStyle());
            f.Dispose();
            f = derived;
        }
        return f;
    }

    /// <summary>
    /// Returns the live object, or null after Dispose. Changes made through it are restored only
    /// for the four saved settings.
    /// </summary>
    public Graphics GetGraphics()
    {
        return this.graphics;
    }

    /// <summary>
    /// A null value marks the instance as disposed.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private global::System.Drawing.Graphics graphics;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::System.Drawing.Text.TextRenderingHint prevTextRenderingHint;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly global::System.Drawing.Drawing2D.InterpolationMode prevInterpolationMode;
    /// <summary>
    /// Owned copies that Dispose releases and then sets to null.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Matrix prevTransform;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Region prevClip;
}
