/*
 * Turns a CMX outline into a pen. The colour goes through the injected colour converter and the
 * width is copied. A dashed line type brings a custom dash pattern taken from the outline's stroke
 * values. The cap and join types map onto GDI+ line caps and joins, and cap or join values that
 * the switches do not list leave the pen's own defaults in place.
 */
using System;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;

internal sealed class CmxOutlineConverter : IConverter2<CmxOutline, PenStyle2>
{
    private readonly IConverter2<CmxColor, ArgbColor> colorConverter;

    public CmxOutlineConverter(IConverter2<CmxColor, ArgbColor> colorConverter)
    {
        this.colorConverter = colorConverter;
    }

    public PenStyle2 Convert(CmxOutline outline)
    {
        PenStyle2 pen = new PenStyle2(colorConverter.Convert(outline.Color), outline.LineWidth);
        // Bit test on the line-type flags: the dashed branch runs whenever every Dashed bit is
        // set, whatever other flags come with it.
        if ((outline.LineType & LineTypes.Dashed) == LineTypes.Dashed)
        {
            pen.SetDashStyle(System.Drawing.Drawing2D.DashStyle.Custom);
            // Stroke values are copied one by one into a new float array, which becomes the pen's
            // dash pattern.
            float[] pattern = new float[outline.Stroke.Length];
            for (int i = 0; i < pattern.Length; i++)
            {
                pattern[i] = outline.Stroke[i];
            }

            pen.SetDashPattern(pattern);
        }

        switch (outline.CapsType)
        {
            // Square maps to Flat, which ends the stroke exactly at its end point, while
            // ExtendedSquare maps to Square, which extends it by half the line width.
            case CapsTypes.Square:
                pen.SetEndCap(LineCap.Flat);
                pen.SetStartCap(LineCap.Flat);
                break;
            case CapsTypes.Round:
                pen.SetEndCap(LineCap.Round);
                pen.SetStartCap(LineCap.Round);
                break;
            case CapsTypes.ExtendedSquare:
                pen.SetEndCap(LineCap.Square);
                pen.SetStartCap(LineCap.Square);
                break;
        }

        switch (outline.JoinType)
        {
            case JoinTypes.MiteredCorners:
                pen.SetLineJoin(LineJoin.Miter);
                // Mitered joins get a fixed limit of 100, set only on this branch.
                pen.SetMiterLimit(100f);
                break;
            case JoinTypes.RoundCorners:
                pen.SetLineJoin(LineJoin.Round);
                break;
            case JoinTypes.BeveledCorners:
                pen.SetLineJoin(LineJoin.Bevel);
                break;
        }

        return pen;
    }
}
