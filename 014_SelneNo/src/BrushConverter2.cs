/*
 * Converts EMF logical brush records into brush descriptors and adjusts the transforms of brushes
 * that carry one. CreateBrush chooses a solid fill or a hatch pattern from the brush style and
 * hatch value, taking the text and background colors from its caller. The dithered cases go
 * through GetDitheredColor, which snaps a color to a lazily built 8-bit grayscale palette.
 * CreateTextureBrush builds a tiled texture brush from a DIB, and ApplyToBrush later folds a
 * further matrix into such a brush's transform.
 */
using System.Drawing.Drawing2D;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;

internal static class BrushConverter2
{
    /// <summary>
    /// Created on the first call to GetGrayscalePalette and then reused by every later
    /// dithered-color lookup.
    /// </summary>
    private static IColorPalette grayscalePalette;

    /// <summary>
    /// Returns null for a null record, for the Null style, for every pattern, indexed and DIB
    /// style, for any style not listed, and for a hatch value outside the twelve cases handled
    /// below.
    /// </summary>
    public static BrushDescriptor CreateBrush(EmfLogBrushEx brush, int backgroundColor, int textColor)
    {
        if (brush == null)
        {
            return null;
        }

        BrushDescriptor newBrush = null;
        switch (brush.BrushStyle)
        {
            case WmfBrushStyle.Solid:
                newBrush = new SolidFill(new ArgbColor(brush.Argb32ColorRef));
                break;
            case WmfBrushStyle.Null:
                newBrush = null;
                break;
            case WmfBrushStyle.Hatched:
                // The six line hatches draw in the brush color over backgroundColor. The remaining
                // values ignore hatching and fill with a single color taken from the brush, text
                // or background color, either as given or snapped to the grayscale palette.
                switch (brush.BrushHatch)
                {
                    case EmfHatchStyle.HS_HORIZONTAL:
                        newBrush = new HatchPattern(HatchStyle.Horizontal, new ArgbColor(brush.Argb32ColorRef), new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_VERTICAL:
                        newBrush = new HatchPattern(HatchStyle.Vertical, new ArgbColor(brush.Argb32ColorRef), new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_FDIAGONAL:
                        newBrush = new HatchPattern(HatchStyle.ForwardDiagonal, new ArgbColor(brush.Argb32ColorRef), new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_BDIAGONAL:
                        newBrush = new HatchPattern(HatchStyle.BackwardDiagonal, new ArgbColor(brush.Argb32ColorRef), new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_CROSS:
                        newBrush = new HatchPattern(HatchStyle.Cross, new ArgbColor(brush.Argb32ColorRef), new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_DIAGCROSS:
                        newBrush = new HatchPattern(HatchStyle.DiagonalCross, new ArgbColor(brush.Argb32ColorRef), new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_SOLIDCLR:
                        newBrush = new SolidFill(new ArgbColor(brush.Argb32ColorRef));
                        break;
                    // Dithered variants pass the raw color value to GetDitheredColor, so the fill
                    // is the nearest palette entry rather than the color itself.
                    case EmfHatchStyle.HS_DITHEREDCLR:
                        newBrush = new SolidFill(GetDitheredColor(brush.Argb32ColorRef));
                        break;
                    case EmfHatchStyle.HS_SOLIDTEXTCLR:
                        newBrush = new SolidFill(new ArgbColor(textColor));
                        break;
                    case EmfHatchStyle.HS_DITHEREDTEXTCLR:
                        newBrush = new SolidFill(GetDitheredColor(textColor));
                        break;
                    case EmfHatchStyle.HS_SOLIDBKCLR:
                        newBrush = new SolidFill(new ArgbColor(backgroundColor));
                        break;
                    case EmfHatchStyle.HS_DITHEREDBKCLR:
                        newBrush = new SolidFill(GetDitheredColor(backgroundColor));
                        break;
                }

                break;
            case WmfBrushStyle.Pattern:
                break;
            case WmfBrushStyle.Indexed:
                break;
            case WmfBrushStyle.Dibpattern:
                break;
            case WmfBrushStyle.Dibpatternpt:
                break;
            case WmfBrushStyle.Pattern8X8:
                break;
            case WmfBrushStyle.Dibpattern8X8:
                break;
            case WmfBrushStyle.Monopattern:
                break;
        }

        return newBrush;
    }

    /// <summary>
    /// dib must not be null, since its bitmap is read at once. The bitmap is converted through
    /// BitmapCache, read into image data and tiled, and matrix becomes the brush's starting
    /// transform.
    /// </summary>
    public static BrushDescriptor CreateTextureBrush(EmfDibObject dib, TransformMatrix matrix)
    {
        var source = dib;
        var brush = new TextureBrushModel(ImageDataReader.CreateFromImage(BitmapCache.Convert(source.GetBitmap(), true)), WrapMode.Tile);
        brush.SetTransform(matrix);
        return brush;
    }

    /// <summary>
    /// Only TransformableBrush instances are changed; any other descriptor, null included, is left
    /// as it is.
    /// </summary>
    public static void ApplyToBrush(BrushDescriptor brush, TransformMatrix matrix)
    {
        if (brush is TransformableBrush)
        {
            var textureBrush = (TransformableBrush)brush;
            // A missing or identity transform is replaced by matrix outright. Otherwise Multiply
            // is called on the existing transform with matrix, so earlier transforms are combined
            // with it rather than overwritten.
            if (textureBrush.GetTransform() != null && !textureBrush.GetTransform().IsIdentity())
            {
                textureBrush.GetTransform().Multiply(matrix);
            }
            else
            {
                textureBrush.SetTransform(matrix);
            }
        }
    }

    private static IColorPalette GetGrayscalePalette()
    {
        if (grayscalePalette == null)
        {
            grayscalePalette = ColorPaletteHelper.Create8BitGrayscale(false);
        }

        return grayscalePalette;
    }

    /// <summary>
    /// Wraps the color of the nearest 8-bit grayscale palette entry for the given color in an
    /// ArgbColor.
    /// </summary>
    private static ArgbColor GetDitheredColor(int colorIndex)
    {
        var palette = GetGrayscalePalette();
        return new ArgbColor(palette.GetArgb32Color(palette.GetNearestColorIndex(colorIndex)));
    }
}
