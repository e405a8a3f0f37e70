/*
 * Turns EMF pen records into StrokeStyle objects and scales their widths by a transform. The
 * public ToPen dispatches on the record type to the logical-pen or extended-pen converter. Both
 * take the width as given, then apply the dash style, end cap and line join from masked bits of
 * the pen style. Extended pens may instead carry a hatch or a tiled bitmap brush.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;

static class PenConverter
{
    public static StrokeStyle ToPen(EmfBasePen source, int bkColor)
    {
        if (source == null)
        {
            return null;
        }

        // A null-style pen has its color zeroed on the passed record itself, so the caller's
        // object is changed.
        if (source.PenStyle == EmfPenStyle.PS_NULL)
        {
            source.Argb32ColorRef = 0;
        }

        // The extended form is tested first, so a record matching both types takes that path.
        if (source is EmfLogPenEx logPenEx)
        {
            return ToPen(logPenEx, bkColor);
        }

        if (source is EmfLogPen logPen)
        {
            return ToPen(logPen);
        }

        // Any other pen type throws.
        throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312940797), StringDecoder.DecodeString(312940784) + source.GetType().Name);
    }

    public static void ScalePenWidth(StrokeStyle pen, TransformMatrix scale)
    {
        // Only the M11 factor is applied, so a width of 2 under M11 = 3 becomes 6.
        pen.SetWidth(pen.GetWidth() * scale.M11);
        if (pen.GetBrush() != null)
        {
            BrushConverter2.ApplyToBrush(pen.GetBrush(), scale);
        }
    }

    static StrokeStyle ToPen(EmfLogPen pen)
    {
        if (pen == null)
        {
            return null;
        }

        // Only the X component of the pen's width point is used.
        Point penWidth = pen.Width;
        float width = CalculateWidth(penWidth.X, pen.PenStyle);
        StrokeStyle resultPen = new StrokeStyle(new ArgbColor(pen.Argb32ColorRef), width);
        // A zero-width pen keeps width 0 but gets a nominal width of 1, unless its style is null.
        if (width == 0)
        {
            if (pen.PenStyle != EmfPenStyle.PS_NULL)
            {
                resultPen.SetNominalWidth(1f);
            }
        }

        SetPenDashStyle(resultPen, pen.PenStyle & EmfPenStyle.StyleMask);
        SetPenEndCap(resultPen, pen.PenStyle & EmfPenStyle.EndCapMask);
        SetPenLineJoin(resultPen, pen.PenStyle & EmfPenStyle.JoinMask);
        return resultPen;
    }

    static StrokeStyle ToPen(EmfLogPenEx pen, int bkColor)
    {
        if (pen == null)
        {
            return null;
        }

        // Here the null style is tested after masking, and such a pen yields null instead of a
        // stroke.
        if ((pen.PenStyle & EmfPenStyle.StyleMask) == EmfPenStyle.PS_NULL)
        {
            return null;
        }

        float width = CalculateWidth(pen.Width, pen.PenStyle);

        StrokeStyle resultPen;
        if (pen.BrushStyle == WmfBrushStyle.Hatched)
        {
            // Hatch lines use the pen color on the given background color.
            resultPen = new StrokeStyle((BrushDescriptor)new HatchPattern(pen.BrushHatch, new ArgbColor(pen.Argb32ColorRef), new ArgbColor(bkColor)), width);
        }
        else if (pen.BrushStyle == WmfBrushStyle.Dibpatternpt)
        {
            // The pattern bitmap is turned into image data and tiled.
            resultPen = new StrokeStyle((BrushDescriptor)new TextureBrushModel(ImageDataReader.ReadImage(BitmapCache.GetBitmap(pen.BrushDibPattern, true)), System.Drawing.Drawing2D.WrapMode.Tile), width);
        }
        else
        {
            resultPen = new StrokeStyle(new ArgbColor(pen.Argb32ColorRef), width);
        }

        // A zero width again gets a nominal width of 1.
        if (width == 0 && pen.PenStyle != EmfPenStyle.PS_NULL)
        {
            resultPen.SetNominalWidth(1f);
        }

        SetPenDashStyle(resultPen, pen.PenStyle & EmfPenStyle.StyleMask);
        SetPenEndCap(resultPen, pen.PenStyle & EmfPenStyle.EndCapMask);
        SetPenLineJoin(resultPen, pen.PenStyle & EmfPenStyle.JoinMask);
        return resultPen;
    }

    /// <summary>
    /// Returns the integer width unchanged as a float; the style does not affect it.
    /// </summary>
    private static float CalculateWidth(int penWidth, EmfPenStyle penStyle)
    {
        return penWidth;
    }

    private static void SetPenDashStyle(StrokeStyle pen, EmfPenStyle style)
    {
        // Styles without a case leave the dash style as the constructor set it.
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

    private static void SetPenEndCap(StrokeStyle pen, EmfPenStyle style)
    {
        LineCap lineCap;
        switch (style)
        {
            case EmfPenStyle.PS_COSMETIC:
                lineCap = LineCap.Round;
                break;

            case EmfPenStyle.PS_ENDCAP_SQUARE:
                lineCap = LineCap.Square;
                break;

            case EmfPenStyle.PS_ENDCAP_FLAT:
                lineCap = LineCap.Flat;
                break;

            default:
                // Any end-cap bits other than the three listed throw.
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312940697), StringDecoder.DecodeString(312940716));
        }

        // The same cap is used at both ends.
        pen.SetStartCap(lineCap);
        pen.SetEndCap(lineCap);
    }

    private static void SetPenLineJoin(StrokeStyle pen, EmfPenStyle style)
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
                // Join bits other than the three listed throw.
                throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312940621), StringDecoder.DecodeString(312940608));
        }
    }
}
