/*
 * Turns a parsed EMF+ pen object into the program's StrokeStyle. A pen without a brush object
 * becomes a transparent stroke. Otherwise the brush is converted first and paired with the pen
 * width. When optional data is present, the dash style, alignment, dash pattern, compound array,
 * offset, miter limit, caps and join are then copied onto it. ApplyDashStyle maps the EMF+ line
 * style onto the System.Drawing DashStyle.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;

internal static class EmfPlusPenConverter
{
    public static StrokeStyle ToPen(EmfPlusPen emfPlusPen)
    {
        StrokeStyle pen;
        // The brush picks the branch, and with no brush the width and optional data are ignored.
        if (emfPlusPen.BrushObject != null)
        {
            pen = new StrokeStyle(EmfPlusBrushConverter.ConvertBrush(emfPlusPen.BrushObject), emfPlusPen.PenData.PenWidth);

            if (emfPlusPen.PenData.OptionalData != null)
            {
                EmfPlusPenOptionalData optionalData = emfPlusPen.PenData.OptionalData;

                // The named style is applied before SetDashPattern, so a custom pattern comes
                // after it.
                ApplyDashStyle(pen, optionalData);
                // This is a direct cast, so AnchorPosition's numbering must match the EMF+
                // alignment values.
                pen.SetAlignment((AnchorPosition)optionalData.PenAlignment);

                if (optionalData.DashedLineData != null)
                {
                    // A pattern is copied only when it has at least two entries; for example {3,
                    // 1} is copied, but {3} or null keeps the named style.
                    if (optionalData.DashedLineData.DashedLineData != null &&
                        optionalData.DashedLineData.DashedLineData.Length > 1)
                    {
                        pen.SetDashPattern(optionalData.DashedLineData.DashedLineData);
                    }
                }
                if (optionalData.CompoundLineData != null)
                {
                    // Unlike the dash pattern, the compound array is passed on without a length
                    // check.
                    pen.SetCompoundArray(optionalData.CompoundLineData.CompoundLineData);
                }

                // These six settings are copied whenever optional data exists.
                pen.SetDashOffset(optionalData.DashOffset);
                pen.SetMiterLimit(optionalData.MiterLimit);
                pen.SetDashCap(optionalData.DashedLineCapType);
                pen.SetStartCap(optionalData.StartCap);
                pen.SetEndCap(optionalData.EndCap);
                pen.SetLineJoin(optionalData.Join);
            }
        }
        else
        {
            pen = new StrokeStyle(ArgbColor.Transparent);
        }

        return pen;
    }

    private static void ApplyDashStyle(StrokeStyle pen, EmfPlusPenOptionalData optionalData)
    {
        // Solid is the fallback, so any line style outside the five cases below gives a solid
        // stroke.
        System.Drawing.Drawing2D.DashStyle style = System.Drawing.Drawing2D.DashStyle.Solid;
        switch (optionalData.LineStyle)
        {
            case EmfPlusLineStyle.LineStyleSolid:
                style = System.Drawing.Drawing2D.DashStyle.Solid;
                break;
            case EmfPlusLineStyle.LineStyleDash:
                style = System.Drawing.Drawing2D.DashStyle.Dash;
                break;
            case EmfPlusLineStyle.LineStyleDot:
                style = System.Drawing.Drawing2D.DashStyle.Dot;
                break;
            case EmfPlusLineStyle.LineStyleDashDot:
                style = System.Drawing.Drawing2D.DashStyle.DashDot;
                break;
            case EmfPlusLineStyle.LineStyleDashDotDot:
                style = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                break;
        }
        pen.SetDashStyle(style);
    }
}
