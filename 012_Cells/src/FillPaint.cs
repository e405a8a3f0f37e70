/*
 * Reads and writes the color, opacity, secondary color, picture bytes, gradient and picture layout
 * of one fill. It does this by dispatching on the wrapped fill format's current kind to its solid,
 * pattern, picture or gradient part. When the kind does not match, getters fall back to fixed
 * defaults (white, zero opacity, null bytes, stretch) and most setters do nothing. SetColor,
 * SetBytes, SetGradient and SetEnabled can change the kind itself, so call order matters: SetBytes
 * before SetOpacity puts the opacity on the picture part.
 */
using System;
using System.Drawing;

internal sealed class FillPaint
{
    private FillFormatCore fillFormat;

    internal FillPaint(FillFormatCore fillFormat)
    {
        this.fillFormat = fillFormat;
    }

    public Color GetColor()
    {
        // White is the result for every kind other than solid and pattern, and it also replaces
        // the read color whenever ColorHelper.alkd returns true for it.
        Color color = Color.White;
        if (fillFormat.GetFillType() == FillKind2.Solid)
        {
            color = fillFormat.GetSolidFill().ajjo();
        }
        else if (fillFormat.GetFillType() == FillKind2.Pattern)
        {
            color = fillFormat.GetPatternFill().LineColor();
        }
        if (ColorHelper.alkd(color))
        {
            color = Color.White;
        }
        return color;
    }

    public void SetColor(Color color)
    {
        if (fillFormat.GetFillType() == FillKind2.Solid)
        {
            fillFormat.GetSolidFill().ajjn(color);
            return;
        }
        if (fillFormat.GetFillType() == FillKind2.Pattern)
        {
            fillFormat.GetPatternFill().vur(color);
            return;
        }
        // Automatic and None are switched to Solid first so the color has a part to land in;
        // gradient, picture and group fills ignore the call.
        if (fillFormat.GetFillType() == FillKind2.Automatic || fillFormat.GetFillType() == FillKind2.None)
        {
            fillFormat.SetFillType(FillKind2.Solid);
            fillFormat.GetSolidFill().ajjn(color);
        }
    }

    public double GetOpacity()
    {
        // The stored figure is an inverse, so opacity is its complement rounded to two decimals.
        // For example, a solid part value of 0.753 gives inverse 0.247 and opacity 0.75, while
        // kinds without an opacity give inverse 1 and opacity 0.
        return Math.Round(1d - GetInverseOpacity(), 2);
    }

    public void SetOpacity(double opacity)
    {
        // Round-trips with GetOpacity: SetOpacity(0.3) passes inverse 0.7, and SetInverseOpacity
        // writes 1 − 0.7 = 0.3 to the part.
        SetInverseOpacity(1d - opacity);
    }

    internal double GetInverseOpacity()
    {
        double value = 1d;
        if (fillFormat.GetFillType() == FillKind2.Solid)
        {
            value = 1d - fillFormat.GetSolidFill().ajjt();
        }
        else if (fillFormat.GetFillType() == FillKind2.Picture)
        {
            value = 1d - fillFormat.GetPictureFill().bcib();
        }
        else if (fillFormat.GetFillType() == FillKind2.Pattern)
        {
            value = 1d - fillFormat.GetPatternFill().LineWidth();
        }
        return value;
    }

    internal void SetInverseOpacity(double value)
    {
        if (fillFormat.GetFillType() == FillKind2.Solid)
        {
            fillFormat.GetSolidFill().ajjm(1d - value);
            return;
        }
        if (fillFormat.GetFillType() == FillKind2.Picture)
        {
            fillFormat.GetPictureFill().bchs(1d - value);
            return;
        }
        if (fillFormat.GetFillType() == FillKind2.Pattern)
        {
            fillFormat.GetPatternFill().vuq(1d - value);
        }
    }

    public Color GetSecondaryColor()
    {
        Color color = Color.White;
        if (fillFormat.GetFillType() == FillKind2.Pattern)
        {
            color = fillFormat.GetPatternFill().FillColor();
        }
        if (ColorHelper.alkd(color))
        {
            color = Color.White;
        }
        return color;
    }

    public void SetSecondaryColor(Color color)
    {
        if (fillFormat.GetFillType() == FillKind2.Pattern)
        {
            fillFormat.GetPatternFill().vuq(color);
        }
    }

    public byte[] GetBytes()
    {
        if (fillFormat.GetFillType() == FillKind2.Picture)
        {
            return fillFormat.GetPictureFill().bchr();
        }
        return null;
    }

    public void SetBytes(byte[] data)
    {
        // The kind is forced to Picture before storing, replacing any solid, pattern or gradient
        // fill.
        fillFormat.SetFillType(FillKind2.Picture);
        fillFormat.GetPictureFill().bchs(data);
    }

    public void SetGradient(Color color, double degree, ColorBand band, int variant)
    {
        fillFormat.SetFillType(FillKind2.Gradient);
        fillFormat.GetGradientFill().aezr(color, degree, band, variant);
    }

    public Format GetScale()
    {
        Format format = Format.Stretch;
        if (fillFormat.GetFillType() == FillKind2.Picture)
        {
            format = fillFormat.GetPictureFill().bchq();
        }
        return format;
    }

    internal Alignment9 GetPattern()
    {
        if (fillFormat.GetFillType() == FillKind2.Picture)
        {
            return fillFormat.GetPictureFill().bchk;
        }
        return default(Alignment9);
    }

    internal void SetPattern(Alignment9 alignment)
    {
        if (fillFormat.GetFillType() == FillKind2.Picture)
        {
            fillFormat.GetPictureFill().bchk = alignment;
        }
    }

    public bool HasContent()
    {
        // result is only returned for kinds missing from the switch, such as Automatic; there a
        // CellData owner of group or picture kind reports no content and any other owner reports
        // content.
        bool result = true;
        object owner = fillFormat.Owner.aggo;
        if (owner is CellData)
        {
            ShapeKind4 kind = ((CellData)owner).GetKind();
            if (kind == ShapeKind4.Group || kind == ShapeKind4.Picture)
            {
                result = false;
            }
        }
        switch (fillFormat.GetFillType())
        {
            case FillKind2.None:
                return false;
            case FillKind2.Solid:
            case FillKind2.Gradient:
            case FillKind2.Picture:
            case FillKind2.Pattern:
                return true;
            // A group fill has content only when its owner is a reference shape, and then the
            // answer comes from data.alcr().alcv(); otherwise it is false.
            case FillKind2.Group:
                CellData data = owner as CellData;
                if (data != null && data.IsReferenceShape())
                {
                    return data.alcr().alcv();
                }
                return false;
            default:
                return result;
        }
    }

    public void SetEnabled(bool enabled)
    {
        if (!enabled)
        {
            fillFormat.SetFillType(FillKind2.None);
            return;
        }
        // Enabling only lifts None to Automatic; an existing solid, pattern or other kind is kept.
        if (fillFormat.GetFillType() == FillKind2.None)
        {
            fillFormat.SetFillType(FillKind2.Automatic);
        }
    }
}
