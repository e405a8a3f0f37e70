/*
 * Draws a text signature onto a 32-bit ARGB bitmap and returns it as PNG in a memory stream. The
 * size comes from explicit pixels, from the crop area for percent or millimeter sizing, or from
 * measuring the text. The background, any shadows and the text are then painted in that order.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;

/// <summary>
/// Renders text signatures to images.
/// </summary>
internal sealed class TextSignatureRenderer : ImageConverter
{
    #region Text

    /// <summary>
    /// Generates text signature image.
    /// </summary>
    /// <param name="signature">Text signature.</param>
    /// <returns>Returns generated <see cref="Stream"/>.</returns>
    public override Stream RenderSignature(SignOptions signature)
    {
        // signature must be a SignTextOptions; the as cast gives null for anything else, and the
        // first member access then throws.
        SignTextOptions ts = signature as SignTextOptions;

        Image signImage;
        MemoryStream stream = new MemoryStream();

        Font sf = DrawingHelpers2.CreateScaledFont(ts.Font, 1d);

        // auto-size
        int width = 0;
        int height = 0;
        if (ts.SizeMeasureType == MeasureType.Pixels)
        {
            width = ts.Width;
            height = ts.Height;
        }

        // For percent and millimeter sizing, only a crop area supplies dimensions. Without one,
        // both stay 0 and the text is measured below.
        if (ts.SizeMeasureType == MeasureType.Percents ||
            ts.SizeMeasureType == MeasureType.Millimeters)
        {
            if (ts.GetCropArea().HasValue)
            {
                width = ts.GetCropArea().Value.Width;
                height = ts.GetCropArea().Value.Height;
            }
        }

        // Measurement runs when either dimension is 0, using Width and Height as limits. Fractions
        // are truncated, so a 120.7 by 30.4 box becomes 120 by 30. If a dimension is still 0, the
        // Bitmap constructor throws.
        if (width == 0 || height == 0)
        {
            RectangleF box = DrawingHelpers2.MeasureText(ts.Text, sf, ts.Width, ts.Height);
            width = (int)box.Width;
            height = (int)box.Height;
        }

        RectangleF rect = new RectangleF(0, 0, width, height);

        using (signImage = new Bitmap(width, height, PixelFormat.Format32bppArgb))
        {
            using (Graphics g = Graphics.FromImage(signImage))
            {
                if (ts.BackgroundBrushStyle == null)
                    g.Clear(ts.BackgroundColor);
                else
                {
                    Brush bgBrush = ts.BackgroundBrushStyle.GetBrush(ts.GetSignatureConfig(), width, height);
                    g.FillRectangle(bgBrush, new Rectangle(0, 0, width, height));
                }

                // Without ITextAlignment, the default StringFormat places the text at the top left
                // of the rectangle.
                StringFormat formatter = new StringFormat();

                ITextAlignment alignSignature = ts as ITextAlignment;
                if (alignSignature != null)
                {
                    formatter.Alignment = AlignmentMapper.ToDrawingHorizontalAlignment(alignSignature.TextHorizontalAlignment);
                    formatter.LineAlignment = AlignmentMapper.ToDrawingVerticalAlignment(alignSignature.TextVerticalAlignment);
                }

                // Shadows are drawn before the main text so that the text covers them. Each shadow
                // is a same-sized rectangle shifted by the point computed from its distance and
                // angle, in a color scaled by its transparency.
                foreach (SignatureExtension extension in ts.Extensions)
                {
                    TextShadow shadow = extension as TextShadow;
                    if (shadow != null)
                    {
                        PointF point = DrawingHelpers.ToPointF(shadow.Distance, shadow.Angle);
                        SizeF sizeF = new SizeF(width, height);
                        RectangleF shadowRect = new RectangleF(point, sizeF);
                        Brush shadowBrush = new SolidBrush(DrawingHelpers2.ScaleColor(shadow.Color, shadow.Transparency));
                        g.DrawString(ts.Text, sf, shadowBrush, shadowRect, formatter);
                    }
                }

                Brush sb = new SolidBrush(ts.ForeColor);
                g.DrawString(ts.Text, sf, sb, rect, formatter);

                g.Save();
            }

            // The stream is not rewound here, so its position is left after the written PNG.
            signImage.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
        }

        return stream;
    }

    #endregion
}
