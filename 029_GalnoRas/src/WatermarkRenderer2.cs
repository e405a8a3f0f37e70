/*
 * Draws a text watermark onto a copy of a bitmap. DrawWatermark finds the largest font size that
 * fits and works out the bounds, rotating the drawing surface about the page centre for diagonal
 * placement. It then builds the brushes and the font and draws the text. The measured size travels
 * as a ColorTriple built from width, height and em size. GetWatermarkBounds reads the width and
 * height through GetHue and GetSaturation, and CreatePaint gets the em size through GetLightness.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using GalnoRas.Viewer.Fonts;
using GalnoRas.Viewer.Options;

internal static partial class WatermarkRenderer2
{
    internal static BitmapEncoder DrawWatermark(BitmapEncoder source, GalnoRas.Viewer.Options.Watermark watermark, IList<IFontSource> fontSources)
    {
        // The source is copied and left unchanged; all drawing goes onto the copy.
        var image = BitmapEncoder.Copy(source);
        using var fontCollection = new System.Drawing.Text.PrivateFontCollection();
        using var graphics = System.Drawing.Graphics.FromImage(image.GetBitmap());
        var watermarkSize = WatermarkRenderer2.MeasureWatermark(graphics, fontCollection, source.GetSize(), watermark, fontSources);
        // Must run before DrawText: for diagonal placement it sets the rotation on graphics, and
        // DrawText draws under that transform.
        var watermarkRect = WatermarkRenderer2.GetWatermarkBounds(graphics, source.GetSize(), watermarkSize, watermark);
        // Uses the same font collection as the measurement. The collection, graphics and paint are
        // all disposed when the method ends.
        using var paint = WatermarkRenderer2.CreatePaint(watermarkSize.GetLightness(), watermark, fontSources, fontCollection);
        WatermarkRenderer2.DrawText(graphics, watermarkRect, paint, watermark);
        return image;
    }

    private static float GetRotationAngle(Dimensions2 size, GalnoRas.Viewer.Options.Position position) => position == GalnoRas.Viewer.Options.Position.Diagonal ? (float)GeometryMath.AngleDegrees(size.Height(), size.Width()) : 0;

    private static ColorTriple MeasureWatermark(
      System.Drawing.Graphics graphics,
      System.Drawing.Text.PrivateFontCollection fontCollection,
      Dimensions2 size,
      GalnoRas.Viewer.Options.Watermark watermark,
      IList<IFontSource> fontSources)
    {
        // Diagonal text is limited by the shorter page side; every other placement is limited by
        // the page width.
        var maxWidth = watermark.Position == GalnoRas.Viewer.Options.Position.Diagonal ? Math.Min(size.Width(), size.Height()) : size.Width();
        // A relative size of 0 or 100 leaves the limit unchanged; any other value scales it, e.g.
        // a width of 1000 at 50 gives 500.
        if (Math.Abs((short)watermark.Size.RelativeSize) > float.Epsilon && Math.Abs(watermark.Size.RelativeSize - 100) > float.Epsilon)
            maxWidth = maxWidth * watermark.Size.RelativeSize / 100;
        var watermarkSize = default(ColorTriple);
        var emSize = 0.1f;
        // Grows the em size in 0.1 steps and keeps the last size whose measured width is under the
        // limit; if even 0.1 is too wide, the default triple is returned.
        while (true)
        {
            using var font = FontResolver.CreateFont(emSize, watermark, fontSources, fontCollection);
            var sizeF = graphics.MeasureString(watermark.Text, font);
            if (sizeF.Width < maxWidth)
            {
                watermarkSize = new ColorTriple(sizeF.Width, sizeF.Height, emSize);
                emSize += 0.1f;
            }
            else
                break;
        }
        return watermarkSize;
    }

    private static void DrawText(
      System.Drawing.Graphics graphics,
      System.Drawing.RectangleF bounds,
      WatermarkRenderer2.WatermarkPaint paint,
      GalnoRas.Viewer.Options.Watermark watermark)
    {
        graphics.FillRectangle(paint.GetBackground(), bounds);
        using var genericTypographic = System.Drawing.StringFormat.GenericTypographic;
        // GenericTypographic hands back a new StringFormat on each access, so changing and
        // disposing this one affects no other user.
        genericTypographic.FormatFlags |= System.Drawing.StringFormatFlags.MeasureTrailingSpaces;
        genericTypographic.Alignment = System.Drawing.StringAlignment.Near;
        graphics.DrawString(watermark.Text, paint.GetFont(), paint.GetForeground(), bounds, genericTypographic);
    }

    private static System.Drawing.RectangleF GetWatermarkBounds(
      System.Drawing.Graphics graphics,
      Dimensions2 size,
      ColorTriple watermarkSize,
      GalnoRas.Viewer.Options.Watermark watermark)
    {
        var width = (int)watermarkSize.GetHue();
        var height = (int)watermarkSize.GetSaturation();
        if (watermark.Position == GalnoRas.Viewer.Options.Position.Diagonal)
        {
            var angle = WatermarkRenderer2.GetRotationAngle(size, watermark.Position);
            // Moves the origin to the page centre and rotates by the negative angle, so the
            // diagonal offsets from GetOffset are taken relative to the centre.
            graphics.TranslateTransform(size.Width() / 2f, size.Height() / 2f);
            graphics.RotateTransform(-angle);
        }
        // One pixel is added to the height, both for the offset and for the returned rectangle.
        var offset = WatermarkRenderer2.GetOffset(size, new Dimensions2(width, height + 1), watermark);
        return new System.Drawing.RectangleF(offset.GetLeft(), offset.GetTop(), width, height + 1);
    }

    private static WatermarkRenderer2.Offset GetOffset(Dimensions2 pageSize, Dimensions2 watermarkSize, GalnoRas.Viewer.Options.Watermark watermark)
    {
        // An integer margin that only the right-aligned positions use: a relative size of 50 with
        // 10 characters gives (55+20)/10 = 7. Empty text divides by zero and throws.
        var margin = ((int)(watermark.Size.RelativeSize * 1.1) + 20) / watermark.Text.Length;
        // Integer halves: a page width of 800 and a watermark width of 301 give 400 - 150 = 250.
        var centerX = pageSize.Width() / 2 - watermarkSize.Width() / 2;
        var rightX = pageSize.Width() - watermarkSize.Width() + margin;
        var bottomY = pageSize.Height() - watermarkSize.Height();
        switch (watermark.Position)
        {
            case GalnoRas.Viewer.Options.Position.TopLeft:
                return new WatermarkRenderer2.Offset(0, 0);
            case GalnoRas.Viewer.Options.Position.TopCenter:
                return new WatermarkRenderer2.Offset(centerX, 0);
            case GalnoRas.Viewer.Options.Position.TopRight:
                return new WatermarkRenderer2.Offset(rightX, 0);
            case GalnoRas.Viewer.Options.Position.BottomLeft:
                return new WatermarkRenderer2.Offset(0, bottomY);
            case GalnoRas.Viewer.Options.Position.BottomCenter:
                return new WatermarkRenderer2.Offset(centerX, bottomY);
            case GalnoRas.Viewer.Options.Position.BottomRight:
                return new WatermarkRenderer2.Offset(rightX, bottomY);
            case GalnoRas.Viewer.Options.Position.Diagonal:
                // Centres the text on the origin, which GetWatermarkBounds has already moved to
                // the page centre.
                return new WatermarkRenderer2.Offset(-watermarkSize.Width() / 2, -watermarkSize.Height() / 2);
            default:
                // Any position other than the seven handled above throws
                // InvalidOperationException.
                throw new System.InvalidOperationException();
        }
    }

    private static WatermarkRenderer2.WatermarkPaint CreatePaint(
      float emSize,
      GalnoRas.Viewer.Options.Watermark watermark,
      IList<IFontSource> fontSources,
      System.Drawing.Text.PrivateFontCollection fontCollection)
    {
        var paint = new WatermarkRenderer2.WatermarkPaint();
        paint.SetFont(FontResolver.CreateFont(emSize, watermark, fontSources, fontCollection));
        // The background is transparent, so filling the rectangle in DrawText leaves the image
        // visible under the text.
        paint.SetBackground(new System.Drawing.SolidBrush(System.Drawing.Color.Transparent));
        // The foreground keeps the watermark color's alpha, so a translucent color gives
        // translucent text.
        var alpha = (int)watermark.Color.A;
        var color = watermark.Color;
        var r = (int)color.R;
        color = watermark.Color;
        var g = (int)color.G;
        color = watermark.Color;
        var b = (int)color.B;
        paint.SetForeground(new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(alpha, r, g, b)));
        return paint;
    }

    private partial struct Offset
    {
        private readonly int left;
        private readonly int top;

        internal Offset(int left, int top)
        {
            this.left = left;
            this.top = top;
        }
    }

    private sealed partial class WatermarkPaint : IDisposable
    {
        private SolidBrush background;
        private SolidBrush foreground;
        private System.Drawing.Font font;

        public void Dispose()
        {
            // Each resource is disposed and set to null, so a second call to Dispose does nothing.
            if (this.GetBackground() != null)
            {
                this.GetBackground().Dispose();
                this.SetBackground(null);
            }
            if (this.GetForeground() != null)
            {
                this.GetForeground().Dispose();
                this.SetForeground(null);
            }
            if (this.GetFont() == null)
                return;
            this.GetFont().Dispose();
            this.SetFont(null);
        }
    }
}
