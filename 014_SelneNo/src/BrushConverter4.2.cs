using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;
using HatchStyle = System.Drawing.Drawing2D.HatchStyle;
using WrapMode = System.Drawing.Drawing2D.WrapMode;

/// <summary>
/// Provides utility operations for EMF-specific brush and image processing.
/// </summary>
internal static class BrushConverter4
{
    /// <summary>
    /// Built lazily on first dithered colour and then reused for every call; it is never rebuilt.
    /// </summary>
    private static IColorPalette grayscalePalette;

    /// <summary>
    /// Converts an EMF logical brush descriptor into a brush instance.
    /// </summary>
    /// <param name="logBrushEx">The EMF logical brush descriptor, or null to return null.</param>
    /// <param name="styleColor">The background color value.</param>
    /// <param name="styleTextColor">The text color value for hatch styles.</param>
    /// <returns>A brush instance, or null if the logBrushEx is null or the brush style is not supported.</returns>
    public static BrushBase CreateBrush(EmfLogBrushEx logBrushEx, int styleColor, int styleTextColor)
    {
        // A null descriptor yields null rather than throwing, so callers must treat null as "no
        // brush".
        if (logBrushEx == null)
        {
            return null;
        }

        // Stays null for the Null style, for unlisted hatch values, and for every pattern or
        // bitmap style below, so callers see "no brush" for all of them.
        BrushBase result = null;
        switch (logBrushEx.BrushStyle)
        {
            case WmfBrushStyle.Solid:
                result = new SolidBrushHolder(new ArgbColor(logBrushEx.Argb32ColorRef));
                break;
            case WmfBrushStyle.Null:
                result = null;
                break;
            case WmfBrushStyle.Hatched:
                // The first six hatch values give a patterned brush with the brush colour as
                // foreground and styleColor as background; the rest fill solid with one colour.
                switch (logBrushEx.BrushHatch)
                {
                    case EmfHatchStyle.HS_HORIZONTAL:
                        result = new HatchBrush2(HatchStyle.Horizontal, new ArgbColor(logBrushEx.Argb32ColorRef), new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_VERTICAL:
                        result = new HatchBrush2(HatchStyle.Vertical, new ArgbColor(logBrushEx.Argb32ColorRef), new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_FDIAGONAL:
                        result = new HatchBrush2(HatchStyle.ForwardDiagonal, new ArgbColor(logBrushEx.Argb32ColorRef), new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_BDIAGONAL:
                        result = new HatchBrush2(HatchStyle.BackwardDiagonal, new ArgbColor(logBrushEx.Argb32ColorRef), new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_CROSS:
                        result = new HatchBrush2(HatchStyle.Cross, new ArgbColor(logBrushEx.Argb32ColorRef), new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_DIAGCROSS:
                        result = new HatchBrush2(HatchStyle.DiagonalCross, new ArgbColor(logBrushEx.Argb32ColorRef), new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_SOLIDCLR:
                        result = new SolidBrushHolder(new ArgbColor(logBrushEx.Argb32ColorRef));
                        break;
                    // Dithered variants snap the colour to the nearest entry of an 8-bit grayscale
                    // palette instead of using it as given.
                    case EmfHatchStyle.HS_DITHEREDCLR:
                        result = new SolidBrushHolder(GetDitheredColor(logBrushEx.Argb32ColorRef));
                        break;
                    case EmfHatchStyle.HS_SOLIDTEXTCLR:
                        result = new SolidBrushHolder(new ArgbColor(styleTextColor));
                        break;
                    case EmfHatchStyle.HS_DITHEREDTEXTCLR:
                        result = new SolidBrushHolder(GetDitheredColor(styleTextColor));
                        break;
                    case EmfHatchStyle.HS_SOLIDBKCLR:
                        result = new SolidBrushHolder(new ArgbColor(styleColor));
                        break;
                    case EmfHatchStyle.HS_DITHEREDBKCLR:
                        result = new SolidBrushHolder(GetDitheredColor(styleColor));
                        break;
                }

                break;
            // Pattern and bitmap styles are not built here; a bitmap-backed brush comes from the
            // DeviceIndependentBitmapRecord overload.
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

        return result;
    }

    /// <summary>
    /// Creates a tiled texture brush from a device independent bitmap record and applies a transformation.
    /// </summary>
    /// <param name="bitmapRecord">The record containing the source bitmap.</param>
    /// <param name="transform">The transformation to apply to the brush.</param>
    /// <returns>A texture brush with the specified transformation applied.</returns>
    public static BrushBase CreateBrush(DeviceIndependentBitmapRecord bitmapRecord, Transform2D transform)
    {
        // The bitmap is re-encoded to a byte array and tiled, so the pattern repeats across the
        // filled area.
        var result = new ImageTextureBrush(ImageFormatDetector.ToByteArray(WmfBitmapConverter.GetImageStream(bitmapRecord.GetDibBitmap(), true)),
            WrapMode.Tile);
        result.SetTransform(transform);

        return result;
    }

    /// <summary>
    /// Combines a transformation with the transformation of a brush that supports transformations.
    /// </summary>
    /// <param name="brush">The brush to transform, or null to ignore.</param>
    /// <param name="transform">The transformation to apply.</param>
    public static void SetBrushTransform(BrushBase brush, Transform2D transform)
    {
        // Brushes that are not WrappedBrushBase, and null, are left untouched.
        var transformableBrush = brush as WrappedBrushBase;
        if (transformableBrush != null)
        {
            // An existing non-identity transform is combined with the new one instead of being
            // replaced, so earlier placement is kept.
            if (transformableBrush.GetTransform() != null && !transformableBrush.GetTransform().IsIdentity())
            {
                transformableBrush.GetTransform().Multiply(transform);
            }
            else
            {
                // With no transform or an identity one, setting directly gives the same result as
                // multiplying.
                transformableBrush.SetTransform(transform);
            }
        }
    }

    private static IColorPalette GetGrayscalePalette()
    {
        return grayscalePalette ?? (grayscalePalette = ColorPaletteHelper.Create8BitGrayscale(false));
    }

    private static ArgbColor GetDitheredColor(int argbColorCode)
    {
        var palette = GetGrayscalePalette();
        return new ArgbColor(palette.GetArgb32Color(palette.GetNearestColorIndex(argbColorCode)));
    }
}
