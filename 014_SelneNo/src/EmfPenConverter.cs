/*
 * Turns EMF pen objects into PenStyle2 pens. The public ConvertPen dispatches on runtime type:
 * EmfLogPenEx goes to the overload that can build hatch or pattern brushes, and EmfLogPen goes to
 * the solid-color overload. Both overloads then set dash style, caps and join from the masked bits
 * of PenStyle. ApplyPenWidth is a separate step that multiplies an existing pen's width by the
 * horizontal scale and rescales its brush.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;

internal static class EmfPenConverter
{
    public static PenStyle2 ConvertPen(EmfBasePen pen, int bkgArgb32Color)
    {
        if (pen == null) return null;

        // For PS_NULL the color is set to 0 on the input object itself, so the caller's pen record
        // is changed.
        if (pen.PenStyle == EmfPenStyle.PS_NULL)
        {
            pen.Argb32ColorRef = 0;
        }

        if (pen is EmfLogPenEx)
            return ConvertPen((EmfLogPenEx)pen, bkgArgb32Color);

        if (pen is EmfLogPen)
            return ConvertPen((EmfLogPen)pen);

        // Any pen type other than these two throws.
        throw new ArgumentOutOfRangeException("pen", "Unknown type of pen:" + pen.GetType().Name);
    }

    /// <summary>
    /// Only ScaleX is used, so under a non-uniform scale the width follows the horizontal factor
    /// alone.
    /// </summary>
    public static void ApplyPenWidth(PenStyle2 pen, Transform2D scaleFactors)
    {
        // Scale Pen.
        pen.SetWidth(pen.GetWidth() * scaleFactors.ScaleX);
        
        // Scale FillBrush
        if (pen.GetBrush() != null)
        {
            BrushConverter4.SetBrushTransform(pen.GetBrush(), scaleFactors);
        }
    }

    private static PenStyle2 ConvertPen(EmfLogPen pen)
    {
        if (pen == null) return null;

        // Only the X component of the pen width is used.
        SelneNo.Point penThickness = pen.Width;
        float thickness = ProcessPenThickness(penThickness.X, pen.PenStyle);

        var gfxPen = new PenStyle2(new ArgbColor(pen.Argb32ColorRef), thickness);
        // A zero-thickness pen that is not null-styled gets a scale of 1.
        if (thickness == 0 && pen.PenStyle != EmfPenStyle.PS_NULL)
        {
            gfxPen.SetScale(1);
        }

        // Each setter receives only the bits under its mask. SetPenLineCaps and SetLineJoin throw
        // for values their switch does not list.
        SetPenDashStyle(gfxPen, pen.PenStyle & EmfPenStyle.StyleMask);
        SetPenLineCaps(gfxPen, pen.PenStyle & EmfPenStyle.EndCapMask);
        SetLineJoin(gfxPen, pen.PenStyle & EmfPenStyle.JoinMask);

        return gfxPen;
    }

    private static PenStyle2 ConvertPen(EmfLogPenEx pen, int backgroundColorArgb32)
    {
        if (pen == null) return null;

        // Null-styled extended pens return null, while the basic path still builds a pen, with
        // zero color.
        if ((pen.PenStyle & EmfPenStyle.StyleMask) == EmfPenStyle.PS_NULL)
            return null;

        float thickness = ProcessPenThickness(pen.Width, pen.PenStyle);
        PenStyle2 gfxPen;
        if (pen.BrushStyle == WmfBrushStyle.Hatched)
        {
            // The hatch value is cast straight to HatchStyle. The pen color is the foreground and
            // the given background color fills the gaps.
            gfxPen = new PenStyle2(new HatchBrush2((HatchStyle)pen.BrushHatch, new ArgbColor(pen.Argb32ColorRef), new ArgbColor(backgroundColorArgb32)), thickness);
        }
        else if (pen.BrushStyle == WmfBrushStyle.Dibpatternpt)
        {
            // The DIB pattern is turned into an image stream, then bytes, and becomes a tiled
            // texture brush.
            gfxPen = new PenStyle2(new ImageTextureBrush(ImageFormatDetector.ToByteArray(WmfBitmapConverter.GetImageStream(pen.BrushDibPattern, true)), WrapMode.Tile), thickness);
        }
        else
        {
            gfxPen = new PenStyle2(new ArgbColor(pen.Argb32ColorRef), thickness);
        }
        if (thickness == 0 && pen.PenStyle != EmfPenStyle.PS_NULL)
        {
            gfxPen.SetScale(1);
        }

        SetPenDashStyle(gfxPen, pen.PenStyle & EmfPenStyle.StyleMask);
        SetPenLineCaps(gfxPen, pen.PenStyle & EmfPenStyle.EndCapMask);
        SetLineJoin(gfxPen, pen.PenStyle & EmfPenStyle.JoinMask);

        return gfxPen;
    }

    /// <summary>
    /// Both branches return the input unchanged, so the only effect is the int-to-float conversion.
    /// </summary>
    private static float ProcessPenThickness(int thickness, EmfPenStyle style)
    {
        if ((style & EmfPenStyle.PS_COSMETIC) == 0)
        {
            // Setting the world transform MAY scale the pen width
            return thickness;
        }

        return thickness;
    }

    /// <summary>
    /// Unlisted styles leave the dash style as it was. Unlike caps and join, this does not throw.
    /// </summary>
    private static void SetPenDashStyle(PenStyle2 pen, EmfPenStyle style)
    {
        switch (style)
        {
            case EmfPenStyle.PS_COSMETIC:
                pen.SetDashStyle(DashStyle.Solid);
                break;
            case EmfPenStyle.PS_DASH:
                pen.SetDashStyle(DashStyle.Dash);
                break;
            case EmfPenStyle.PS_DOT:
                pen.SetDashStyle(DashStyle.Dot);
                break;
            case EmfPenStyle.PS_DASHDOT:
                pen.SetDashStyle(DashStyle.DashDot);
                break;
            case EmfPenStyle.PS_DASHDOTDOT:
                pen.SetDashStyle(DashStyle.DashDotDot);
                break;
        }
    }

    /// <summary>
    /// The same cap is set on both ends. Any other masked value throws, on the basic pen path as
    /// well.
    /// </summary>
    private static void SetPenLineCaps(PenStyle2 pen, EmfPenStyle style)
    {
        LineCap linecap;
        switch (style)
        {
                case EmfPenStyle.PS_COSMETIC:
                    linecap = LineCap.Round; break;
                case EmfPenStyle.PS_ENDCAP_SQUARE:
                    linecap = LineCap.Square; break;
                case EmfPenStyle.PS_ENDCAP_FLAT:
                    linecap = LineCap.Flat; break;
                default:
                    throw new ArgumentOutOfRangeException("style", "Invalid PenType for EmfLogPenEx");
        }
        pen.SetStartCap(linecap);
        pen.SetEndCap(linecap);
    }

    /// <summary>
    /// Any join value not listed throws ArgumentOutOfRangeException.
    /// </summary>
    private static void SetLineJoin(PenStyle2 pen, EmfPenStyle style)
    {
        switch (style)
        {
            case EmfPenStyle.PS_COSMETIC:
                pen.SetLineJoin(LineJoin.Round);
                break;
            case EmfPenStyle.PS_JOIN_BEVEL:
                pen.SetLineJoin(LineJoin.Bevel);
                break;
            case EmfPenStyle.PS_JOIN_MITER:
                pen.SetLineJoin(LineJoin.Miter);
                break;
            default:
                throw new ArgumentOutOfRangeException("style", "Invalid EmfPenStyle for LineJoin");
        }
    }
}
