/*
 * Draws a text watermark onto the image of a wrapper built from the input and returns that
 * wrapper. The font size is grown in 0.1 steps until the measured text no longer fits the allowed
 * width. A box is then placed for the chosen position, with the graphics rotated about the image
 * center for diagonal text, and the text is drawn into it. The private font collection and the
 * graphics object last for the whole call, and every font is created through FontResolver from the
 * given sources.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using GalnoRas.Viewer.Options;

internal static class WatermarkRenderer2 {
    internal static ImageWrapper3 ApplyWatermark(ImageWrapper3 image, Watermark watermark, IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources) {
        ImageWrapper3 result = ImageWrapper3.FromWrapper(image);
        using (PrivateFontCollection fonts = new PrivateFontCollection())
        using (Graphics graphics = Graphics.FromImage(result.GetImage())) {
            // Measuring has to come first because the bounds depend on the measured size.
            // GetTextBounds also leaves the rotation transform on the graphics, and DrawText draws
            // through it.
            TextMetrics metrics = MeasureText(graphics, fonts, image.GetSize(), watermark, fontSources);
            RectangleF bounds = GetTextBounds(graphics, image.GetSize(), metrics, watermark);
            using (WatermarkPaint paint = CreatePaint(metrics.GetFontSize(), watermark, fontSources, fonts)) {
                DrawText(graphics, bounds, paint, watermark);
            }
        }
        return result;
    }

    private static float GetRotationAngle(FrameSize size, Position position) {
        // Only the diagonal position is rotated; every other position gets 0.
        if (position != Position.Diagonal) {
            return 0f;
        }
        return (float)GeometryMath.Atan2Degrees(size.GetHeight(), size.GetWidth());
    }

    private static TextMetrics MeasureText(Graphics graphics, PrivateFontCollection fonts, FrameSize size, Watermark watermark, IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources) {
        // A diagonal watermark is limited by the smaller side; for an 800x600 image that is 600.
        int maxWidth = watermark.Position == Position.Diagonal ? Math.Min(size.GetWidth(), size.GetHeight()) : size.GetWidth();
        // A relative size of 0 or 100 leaves the limit unchanged. Otherwise it is scaled with
        // integer division, so 600 at 50 becomes 300, and 601 at 33 becomes 198.
        if (Math.Abs((short)watermark.Size.RelativeSize) > float.Epsilon && Math.Abs(watermark.Size.RelativeSize - 100) > float.Epsilon)
            maxWidth = maxWidth * watermark.Size.RelativeSize / 100;
        float fontSize = 0.1f;
        TextMetrics metrics = default(TextMetrics);
        // Keeps the metrics of the last size that measured strictly narrower than the limit. If
        // 12.3 measures 299 wide and 12.4 measures 301 against a limit of 300, the metrics for
        // 12.3 are returned. If even 0.1 does not fit, or measures zero width, default metrics are
        // returned.
        while (true) {
            using (System.Drawing.Font font = FontResolver.CreateFont(fontSize, watermark, fontSources, fonts))
            {
                SizeF textSize = graphics.MeasureString(watermark.Text, font);
                if (!(textSize.Width < maxWidth) || textSize.Width <= 0)
                {
                    return metrics;
                }
                metrics = new TextMetrics(textSize.Width, textSize.Height, fontSize);
                fontSize += 0.1f;
            }
        }
    }

    private static void DrawText(Graphics graphics, RectangleF bounds, WatermarkPaint paint, Watermark watermark) {
        graphics.FillRectangle(paint.BackgroundBrush, bounds);
        using (StringFormat format = StringFormat.GenericTypographic) {
            // Trailing spaces are included in the layout, so they take up space inside the box as
            // well.
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            format.Alignment = StringAlignment.Near;
            graphics.DrawString(watermark.Text, paint.Font, paint.TextBrush, bounds, format);
        }
    }

    private static RectangleF GetTextBounds(Graphics graphics, FrameSize size, TextMetrics metrics, Watermark watermark) {
        int width = (int)metrics.GetWidth();
        // One pixel is added to the truncated height, but none to the truncated width.
        int height = (int)metrics.GetHeight() + 1;
        if (watermark.Position == Position.Diagonal)
        {
            float angle = GetRotationAngle(size, watermark.Position);
            // The origin moves to the image center and the rotation is counterclockwise. GetOffset
            // then places the diagonal box at minus half its size, which centers it on that point.
            graphics.TranslateTransform(size.GetWidth() / 2f, size.GetHeight() / 2f);
            graphics.RotateTransform(-angle);
        }
        Offset2 offset = GetOffset(size, new FrameSize(width, height), watermark);
        return new RectangleF(offset.X, offset.Y, width, height);
    }

    private static Offset2 GetOffset(FrameSize imageSize, FrameSize textSize, Watermark watermark) {
        // Integer division: a relative size of 50 and 10 characters gives (55 + 20) / 10 = 7. Only
        // the right-hand positions use this margin.
        int margin = ((int)(watermark.Size.RelativeSize * 1.1) + 20) / watermark.Text.Length;
        // For an 800-wide image and 300-wide text, centerX is 250, and rightX with a margin of 7
        // is 507.
        int centerX = imageSize.GetWidth() / 2 - textSize.GetWidth() / 2;
        int rightX = imageSize.GetWidth() - textSize.GetWidth() + margin;
        int bottomY = imageSize.GetHeight() - textSize.GetHeight();
        switch (watermark.Position)
        {
            case Position.TopLeft:
                return new Offset2(0, 0);
            case Position.TopCenter:
                return new Offset2(centerX, 0);
            case Position.TopRight:
                return new Offset2(rightX, 0);
            case Position.BottomLeft:
                return new Offset2(0, bottomY);
            case Position.BottomCenter:
                return new Offset2(centerX, bottomY);
            case Position.BottomRight:
                return new Offset2(rightX, bottomY);
            case Position.Diagonal:
                return new Offset2(-textSize.GetWidth() / 2, -textSize.GetHeight() / 2);
            // A position not listed here throws InvalidOperationException.
            default:
                throw new InvalidOperationException();
        }
    }

    private static WatermarkPaint CreatePaint(
      float fontSize,
      Watermark watermark,
      IList<GalnoRas.Viewer.Fonts.IFontSource> fontSources,
      PrivateFontCollection fonts)
    {
        WatermarkPaint paint = new WatermarkPaint();
        paint.Font = FontResolver.CreateFont(fontSize, watermark, fontSources, fonts);
        paint.BackgroundBrush = new SolidBrush(Color.Transparent);
        GalnoRas.Viewer.Drawing.Argb32Color color = watermark.Color;
        // Alpha and the RGB components are taken from the watermark color unchanged.
        paint.TextBrush = new SolidBrush(Color.FromArgb(color.AlphaByte, color.R, color.G, color.B));
        return paint;
    }

    private struct Offset2 {
        internal Offset2(int x, int y) {
            this.X = x;
            this.Y = y;
        }

        internal int X { get; }

        internal int Y { get; }
    }

    /// <summary>
    /// Owns both brushes and the font. Dispose releases each one that is set and clears it, so a
    /// second call does nothing.
    /// </summary>
    private sealed class WatermarkPaint : IDisposable {
        internal SolidBrush BackgroundBrush { get; set; }

        internal SolidBrush TextBrush { get; set; }

        internal System.Drawing.Font Font { get; set; }

        public void Dispose() {
            if (BackgroundBrush != null) {
                BackgroundBrush.Dispose();
                BackgroundBrush = null;
            }
            if (TextBrush != null) {
                TextBrush.Dispose();
                TextBrush = null;
            }
            if (Font != null) {
                Font.Dispose();
                Font = null;
            }
        }
    }
}
