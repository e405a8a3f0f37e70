using System;
using SelneNo;
using SelneNo.Brushes;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Wmf.Consts;

/// <summary>
/// Static helpers that map a Pen onto the EMF pen records, either a LogPen for solid brushes or a
/// LogPenEx for hatch brushes.
/// </summary>
internal static class PenConverter
{
    // Convert a Pen to an EMF LogPen(Ex).
    public static EmfBasePen ToEmfPen(Pen pen)
    {
        // A pen without a brush has no EMF pen, so callers get null and must handle that rather
        // than an exception.
        if (pen.Brush == null)
        {
            return null;
        }

        // The style is computed before the brush type is checked, so it is shared by both the
        // LogPen and the LogPenEx branches.
        var penStyle = GetGeometricPenStyle(pen);

        // A solid brush maps to a plain LogPen, whose width is a point with only X used, so a
        // fractional pen width is truncated toward zero.
        if (pen.Brush is SolidBrush)
        {
            // Width
            var width = new Point((int)pen.Width, 0);

            // ColorRef
            var color = (pen.Brush as SolidBrush).Color;
            var argb = color.ToArgb();

            // Return a LogPen structure
            return new EmfLogPen
            {
                PenStyle = penStyle,
                Width = width,
                Argb32ColorRef = argb
            };
        }

        // A hatch brush needs the extended pen record, because only LogPenEx carries the brush
        // style and hatch; only the foreground color survives the conversion.
        if (pen.Brush is HatchBrush)
        {
            var hatchBrush = pen.Brush as HatchBrush;

            // BrushHatch
            var hatch = BrushToEmfConverter.ConvertHatchStyle(hatchBrush.HatchStyle);

            // Width
            var penWidth = (int)pen.Width;

            // BrushColor
            var foreColor = hatchBrush.ForegroundColor;
            var foreArgb = foreColor.ToArgb();

            // Return a LogPenEx structure
            return new EmfLogPenEx
            {
                PenStyle = penStyle,
                Width = penWidth,
                Argb32ColorRef = foreArgb,
                BrushStyle = WmfBrushStyle.Hatched,
                BrushHatch = hatch
            };
        }

        // Any brush other than solid or hatch, such as a gradient or texture brush, cannot be
        // expressed as an EMF pen here and is rejected.
        throw new ArgumentOutOfRangeException(StringTable.GetString(1522681270), StringTable.GetString(1522681275));
    }

    // Convert a Pen with a solid brush to an EMF LogPen with a cosmetic pen style.
    public static EmfBasePen ToEmfSolidPen(Pen pen)
    {
        // If the specified Pen has no Brush, return null
        if (pen.Brush == null)
        {
            return null;
        }

        // PenStyle
        var penStyle = GetCosmeticPenStyle(pen);

        // If the Brush is a SolidBrush...
        if (pen.Brush is SolidBrush)
        {
            // Width
            var width = new Point((int)pen.Width, 0);

            // ColorRef
            var color = (pen.Brush as SolidBrush).Color;
            var argb = color.ToArgb();

            // Return a LogPen structure
            return new EmfLogPen
            {
                PenStyle = penStyle,
                Width = width,
                Argb32ColorRef = argb
            };
        }

        // Only solid brushes are accepted for the cosmetic pen; a hatch brush is rejected here
        // even though ToEmfPen would accept it.
        throw new ArgumentOutOfRangeException(StringTable.GetString(1522680957), StringTable.GetString(1522680934));
    }

    // Convert a LineCap, LineJoin and DashStyle to an EMF PenStyle.
    private static EmfPenStyle GetGeometricPenStyle(Pen pen)
    {
        // Cap, join and dash flags are OR-ed onto the geometric base. A cap or join value not
        // listed adds no flag, so the zero-valued default flags apply.
        var style = EmfPenStyle.PS_GEOMETRIC;

        switch (pen.EndCap)
        {
            case LineCap.Flat:
                style |= EmfPenStyle.PS_ENDCAP_FLAT;
                break;
            case LineCap.Square:
                style |= EmfPenStyle.PS_ENDCAP_SQUARE;
                break;
            case LineCap.Round:
                style |= EmfPenStyle.PS_ENDCAP_ROUND;
                break;
        }

        switch (pen.LineJoin)
        {
            // MiterClipped has no EMF equivalent and is written as a plain miter join.
            case LineJoin.Miter:
            case LineJoin.MiterClipped:
                style |= EmfPenStyle.PS_JOIN_MITER;
                break;
            case LineJoin.Bevel:
                style |= EmfPenStyle.PS_JOIN_BEVEL;
                break;
            case LineJoin.Round:
                style |= EmfPenStyle.PS_JOIN_ROUND;
                break;
        }

        switch (pen.DashStyle)
        {
            case DashStyle.Dash:
                style |= EmfPenStyle.PS_DASH;
                break;
            case DashStyle.Dot:
                style |= EmfPenStyle.PS_DOT;
                break;
            case DashStyle.DashDot:
                style |= EmfPenStyle.PS_DASHDOT;
                break;
            case DashStyle.DashDotDot:
                style |= EmfPenStyle.PS_DASHDOTDOT;
                break;
            // Solid and Custom add no dash flag, so a custom dash pattern is drawn solid.
            case DashStyle.Solid:
            case DashStyle.Custom:
                break;
        }

        return style;
    }

    // Convert a LineCap, LineJoin and DashStyle to a cosmetic EMF PenStyle.
    private static EmfPenStyle GetCosmeticPenStyle(Pen pen)
    {
        // Start with a cosmetic pen
        var style = EmfPenStyle.PS_COSMETIC;

        // Match the dash style...
        switch (pen.DashStyle)
        {
            // If the pen's dash style is solid, adapt to the pen's LineCap and LineJoin...
            case DashStyle.Solid:
                // Convert the pen's end cap
                switch (pen.EndCap)
                {
                    // Caps and joins are converted only for solid cosmetic pens; dashed cosmetic
                    // pens carry just the dash flag.
                    case LineCap.Flat:
                        style |= EmfPenStyle.PS_ENDCAP_FLAT;
                        break;
                    case LineCap.Square:
                        style |= EmfPenStyle.PS_ENDCAP_SQUARE;
                        break;
                    case LineCap.Round:
                        style |= EmfPenStyle.PS_ENDCAP_ROUND;
                        break;
                }

                // Convert the pen's line join
                switch (pen.LineJoin)
                {
                    case LineJoin.Miter:
                    case LineJoin.MiterClipped:
                        style |= EmfPenStyle.PS_JOIN_MITER;
                        break;
                    case LineJoin.Bevel:
                    // Round joins become bevel joins for cosmetic pens, unlike the geometric
                    // mapping, which keeps them round.
                    case LineJoin.Round:
                        style |= EmfPenStyle.PS_JOIN_BEVEL;
                        break;
                }

                break;

            case DashStyle.Dash:
                style |= EmfPenStyle.PS_DASH;
                break;
            case DashStyle.Dot:
                style |= EmfPenStyle.PS_DOT;
                break;
            case DashStyle.DashDot:
                style |= EmfPenStyle.PS_DASHDOT;
                break;
            case DashStyle.DashDotDot:
                style |= EmfPenStyle.PS_DASHDOTDOT;
                break;
            case DashStyle.Custom:
                break;
        }

        // Return the converted pen style
        return style;
    }
}
