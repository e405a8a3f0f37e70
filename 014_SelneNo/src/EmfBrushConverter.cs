/*
 * Turns a SelneNo brush into an EMF object. Solid, hatch and gradient brushes become a log-brush
 * with one ARGB color and a solid or hatched style, while a texture brush becomes a DIB object
 * built from part of its image. Gradients are reduced to a single solid color. ToEmfHatchStyle
 * folds the many hatch styles into the six EMF hatch patterns, and any brush type not handled
 * raises ArgumentOutOfRangeException.
 */
using System;
using SelneNo;

internal static class EmfBrushConverter
{
    public static SelneNo.FileFormats.Emf.MetaObject ConvertBrush(SelneNo.Brush brush)
    {
        // Defaults are a solid style and a horizontal hatch; each branch below overwrites only
        // what it needs.
        var emfObject = new SelneNo.FileFormats.Emf.Emf.Objects.EmfLogBrushEx();
        emfObject.BrushStyle = SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle.Solid;
        SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle emfHatchStyle = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_HORIZONTAL;

        if (brush is SelneNo.Brushes.SolidBrush)
        {
            var color = (brush as SelneNo.Brushes.SolidBrush).Color;
            emfObject.Argb32ColorRef = color.ToArgb();
        }
        else if (brush is SelneNo.Brushes.HatchBrush)
        {
            var hatchBrush = (brush as SelneNo.Brushes.HatchBrush);
            // Only the foreground color is kept; the hatch brush's background color is not
            // written.
            emfHatchStyle = ToEmfHatchStyle((brush as SelneNo.Brushes.HatchBrush).HatchStyle);
            var color = hatchBrush.ForegroundColor;

            emfObject.Argb32ColorRef = color.ToArgb();
            emfObject.BrushStyle = SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle.Hatched;
            emfObject.BrushHatch = emfHatchStyle;
        }
        else if (brush is SelneNo.Brushes.TextureBrush)
        {
            var textureBrush = brush as SelneNo.Brushes.TextureBrush;
            // Only the part of the texture image inside ImageRectangle goes into the bitmap, and
            // this branch returns the DIB object instead of the log-brush.
            SelneNo.FileFormats.Wmf.Objects.WmfDeviceIndependentBitmap bmp = WmfBitmapConverter.ToWmfBitmapRegion(textureBrush.Image, textureBrush.ImageRectangle);
            var result = new EmfDibObject();
            result.SetBitmap(bmp);
            result.SetColorUsage(SelneNo.FileFormats.Emf.Emf.Consts.EmfDibColors.DIB_RGB_COLORS);
            return result;
        }
        else if (brush is SelneNo.Brushes.LinearMulticolorGradientBrush)
        {
            // A multicolor gradient keeps only its first interpolation color as a solid fill.
            var c = (brush as SelneNo.Brushes.LinearMulticolorGradientBrush).InterpolationColors.Colors[0].ToArgb();
            emfObject.Argb32ColorRef = c;
            emfObject.BrushStyle = SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle.Solid;
        }
        else if (brush is SelneNo.Brushes.PathMulticolorGradientBrush)
        {
            var c = (brush as SelneNo.Brushes.PathMulticolorGradientBrush).InterpolationColors.Colors[0].ToArgb();
            emfObject.Argb32ColorRef = c;
            emfObject.BrushStyle = SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle.Solid;
        }
        else if (brush is SelneNo.Brushes.PathGradientBrush)
        {
            var pgbrush = brush as SelneNo.Brushes.PathGradientBrush;
            var color = pgbrush.CenterColor;
            var c = color.ToArgb();

            // When the center color's ARGB is 0, which is transparent black, the first surround
            // color is used instead if one exists; otherwise 0 is kept.
            if (c == 0)
            {
                var surroundingColors = pgbrush.SurroundColors;
                if (surroundingColors != null && surroundingColors.Length > 0)
                    c = surroundingColors[0].ToArgb();
            }

            emfObject.Argb32ColorRef = c;
            emfObject.BrushStyle = SelneNo.FileFormats.Wmf.Consts.WmfBrushStyle.Solid;
        }
        else throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312939769), StringDecoder.DecodeString(312939660));
        return emfObject;
    }

    /// <summary>
    /// Maps by direction: horizontal-like styles, including HorizontalBrick, give HS_HORIZONTAL,
    /// vertical-like ones give HS_VERTICAL, and the two diagonals and two crosses map one to one;
    /// any style not listed falls back to HS_HORIZONTAL.
    /// </summary>
    public static SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle ToEmfHatchStyle(HatchStyle hatchStyle)
    {
        var result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_HORIZONTAL;
        switch (hatchStyle)
        {
            case SelneNo.HatchStyle.Horizontal:
            case SelneNo.HatchStyle.LightHorizontal:
            case SelneNo.HatchStyle.NarrowHorizontal:
            case SelneNo.HatchStyle.DarkHorizontal:
            case SelneNo.HatchStyle.DashedHorizontal:
            case SelneNo.HatchStyle.HorizontalBrick:
                result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_HORIZONTAL;
                break;
            case SelneNo.HatchStyle.Vertical:
            case SelneNo.HatchStyle.LightVertical:
            case SelneNo.HatchStyle.NarrowVertical:
            case SelneNo.HatchStyle.DarkVertical:
            case SelneNo.HatchStyle.DashedVertical:
                result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_VERTICAL;
                break;
            case SelneNo.HatchStyle.ForwardDiagonal:
                result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_FDIAGONAL;
                break;
            case SelneNo.HatchStyle.BackwardDiagonal:
                result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_BDIAGONAL;
                break;
            case SelneNo.HatchStyle.Cross:
                result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_CROSS;
                break;
            case SelneNo.HatchStyle.DiagonalCross:
                result = SelneNo.FileFormats.Emf.Emf.Consts.EmfHatchStyle.HS_DIAGCROSS;
                break;
        }
        return result;
    }
}
