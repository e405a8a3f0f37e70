/*
 * Renders text signatures. One method sets a rotation transform on the target graphics, and
 * another draws the text with optional shadows and records the drawn area on the signature.
 * ApplyRotation measures the text with System.Drawing on a scratch bitmap, then moves the rotation
 * center by up to half the text height, depending on the angle's quadrant, before it rotates.
 * DrawText paints each TextShadow extension first, so the shadows lie under the main text, then
 * paints the text and passes its rectangle to UpdateSignatureBounds. The static fields hold
 * defaults such as 14-point Arial in light gray.
 */
using SelneNo;
using SelneNo.Brushes;
using GalnoRas.Signature.Domain.Extensions;
using GalnoRas.Signature.Options;
using System;

internal sealed class TextSignRenderer : TypeCache<TextSignRenderer>, ISignatureHandler4
{
    internal static readonly double RightAngle = 90d;
    internal static readonly double MaxPercent = 100d;
    internal static readonly double HalfOpacity = 0.5;
    internal static readonly double DiagonalAngle = 45d;
    internal static readonly string DefaultFontFamily = "Arial";
    internal static readonly int DefaultFontSize = 14;
    internal static readonly bool DefaultBold = false;
    internal static readonly bool DefaultItalic = false;
    internal static readonly bool DefaultUnderline = false;
    internal static readonly bool DefaultStrikeout = false;
    internal static readonly System.Drawing.Color DefaultColor = System.Drawing.Color.LightGray;
    internal static readonly System.Drawing.Color TransparentColor = System.Drawing.Color.FromArgb(0, 0, 0, 0);

    private void ApplyRotation(Graphics graphics, SizeF graphicsSize, Font nFont, TextSignOptions baseOption, int angle)
    {
        System.Drawing.Graphics sourceImage = default(System.Drawing.Graphics);
        System.Drawing.Font font = default(System.Drawing.Font);
        System.Drawing.SizeF res = System.Drawing.SizeF.Empty;
        // Only the measured size leaves this block, because the bitmap, graphics and font are
        // disposed at its end; graphicsSize must truncate to at least one pixel each way, since
        // Bitmap rejects zero sizes.
        using (var img = new System.Drawing.Bitmap((int)graphicsSize.Width, (int)graphicsSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
        {
            using (var gr = System.Drawing.Graphics.FromImage(img))
            {
                sourceImage = gr;
                using (var f = ImagingInterop.ToDrawingFont(nFont))
                {
                    font = f;
                    var size = sourceImage.MeasureString(baseOption.Text, font);
                    res = size;
                }
            }
        }
        var xShift = 0;
        var yShift = 0;
        // C# remainder keeps the sign, so a negative angle such as -90 is brought into the range
        // 0 to 359 first.
        var realAngle = ((angle % 360) + 360) % 360;
        var subAngle = 0f;
        // The offset moves linearly between four points at half the text height: up at 0, right at
        // 90, down at 180 and left at 270, and angles in between interpolate their two neighbours.
        if (realAngle == 0 || realAngle == 360)
        {
            yShift = (int)-(res.Height / 2);
            xShift = 0;
        }
        else if (realAngle > 0 && realAngle < 90)
        {
            // Example: angle 45 with measured height 20 gives subAngle 0.5, yShift -(int)(10 - 5)
            // = -5 and xShift 5.
            subAngle = realAngle / 90f;
            yShift = -(int)((res.Height / 2) - (res.Height / 2) * subAngle);
            xShift = (int)((res.Height / 2) * subAngle);
        }
        else if (realAngle == 90)
        {
            yShift = 0;
            xShift = (int)(res.Height / 2);
        }
        else if (realAngle > 90 && realAngle < 180)
        {
            subAngle = (realAngle - 90) / 90f;
            yShift = (int)((res.Height / 2) * subAngle);
            xShift = (int)((res.Height / 2) - (res.Height / 2) * subAngle);
        }
        else if (realAngle == 180)
        {
            yShift = (int)(res.Height / 2);
            xShift = 0;
        }
        else if (realAngle > 180 && realAngle < 270)
        {
            subAngle = (realAngle - 180) / 90f;
            yShift = (int)((res.Height / 2) - (res.Height / 2) * subAngle);
            xShift = -(int)((res.Height / 2) * subAngle);
        }
        else if (realAngle == 270)
        {
            yShift = 0;
            // Example: angle -90 normalises to 270, which gives xShift -10 and yShift 0 for height
            // 20.
            xShift = -(int)(res.Height / 2);
        }
        else if (realAngle > 270 && realAngle < 360)
        {
            subAngle = (realAngle - 270) / 90f;
            yShift = -(int)((res.Height / 2) * subAngle);
            xShift = -(int)((res.Height / 2) - (res.Height / 2) * subAngle);
        }
        var matrix = new Matrix();
        // The translation uses the shifted center, but the rotation uses the original angle rather
        // than realAngle; assigning Transform replaces any earlier transform on graphics.
        matrix.Translate(graphicsSize.Width / 2 + xShift, graphicsSize.Height / 2 + yShift);
        matrix.Rotate(angle);
        graphics.Transform = matrix;
    }

    private void DrawText(Graphics graphics, TextSignOptions option, Font nFont, SolidBrush solidBrush, float x, float y, StringFormat format, int angle)
    {
        // Only TextShadow extensions are drawn; each is painted before the main text, so later
        // shadows cover earlier ones and the text covers them all.
        foreach (SignatureExtension extension in option.Extensions)
        {
            var extento = extension as TextShadow;
            if (extento == null)
            {
                continue;
            }
            // The shadow is offset from the text position by the shadow's Distance and Angle.
            var shift = ImagingInterop.PolarToPoint((float)extento.Distance, (float)extento.Angle);
            // The shadow color is faded by the extension's Transparency before it becomes the
            // brush color.
            var shadowColor = StampLayout2.FadeColor(extento.Color, extento.Transparency);
            var shadowSolidBrush = new SolidBrush();
            shadowSolidBrush.Color = ImagingInterop.ToImagingColor(shadowColor, 1f);
            graphics.DrawString(option.Text, nFont, shadowSolidBrush, x + shift.X, y + shift.Y, format);
        }
        graphics.DrawString(option.Text, nFont, solidBrush, x, y, format);
        {
            // The recorded rectangle starts at the truncated x and y and takes its size from the
            // option's Width and Height, not from the measured text.
            var nRect = new SelneNo.Rectangle((int)x, (int)y, option.Width, option.Height);
            UpdateSignatureBounds(nRect, option, angle);
        }
    }

    private void UpdateSignatureBounds(SelneNo.Rectangle imageRectangle, SignOptions signatureBaseOption, int angle)
    {
        // Bounds are recorded only when AddSignature returns an ImageSignature; a null or any
        // other result leaves nothing recorded.
        GalnoRas.Signature.Domain.ImageSignature baseImageOption = signatureBaseOption.AddSignature(Array.Empty<object>()) as GalnoRas.Signature.Domain.ImageSignature;
        if (baseImageOption != null)
        {
            baseImageOption.SetPageNumber(angle);
            baseImageOption.ApplyBounds(imageRectangle.Left, imageRectangle.Top, imageRectangle.Width, imageRectangle.Height);
        }
    }
}
