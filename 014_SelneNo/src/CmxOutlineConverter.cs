/*
 * Turns a CMX outline into a stroke style. The colour goes through the injected converter and the
 * width is copied. Dash, cap and join settings are then added. Cap and join values outside the
 * listed cases leave the style's defaults unchanged.
 */
using System;
using System.Text;
using SelneNo.FileFormats.Cmx.ObjectModel.Styles;
using SelneNo.FileFormats.Cmx.ObjectModel.Enums;

internal sealed class CmxOutlineConverter : IConverter<CmxOutline, StrokeStyle>
{
    readonly IConverter<CmxColor, ArgbColor> colorConverter;

    public CmxOutlineConverter(IConverter<CmxColor, ArgbColor> colorConverter) { this.colorConverter = colorConverter; }

    public StrokeStyle Convert(CmxOutline outline)
    {
        var style = new StrokeStyle(colorConverter.Convert(outline.Color), outline.LineWidth);

        // This is a flag test, so other bits set in LineType do not stop dashing. The stroke array
        // is copied element by element into floats to make a custom pattern.
        if ((outline.LineType & LineTypes.Dashed) == LineTypes.Dashed)
        {
            style.SetDashStyle(System.Drawing.Drawing2D.DashStyle.Custom);

            var pattern = new float[outline.Stroke.Length];
            int i;

            for (i = 0; i < pattern.Length; i++) { pattern[i] = outline.Stroke[i]; }

            style.SetDashPattern(pattern);
        }

        switch (outline.CapsType)
        {
            // Square maps to Flat and ExtendedSquare maps to Square. Start and end always get the
            // same cap.
            case CapsTypes.Square: style.SetEndCap(System.Drawing.Drawing2D.LineCap.Flat); style.SetStartCap(System.Drawing.Drawing2D.LineCap.Flat); break;
            case CapsTypes.Round: style.SetEndCap(System.Drawing.Drawing2D.LineCap.Round); style.SetStartCap(System.Drawing.Drawing2D.LineCap.Round); break;
            case CapsTypes.ExtendedSquare: style.SetEndCap(System.Drawing.Drawing2D.LineCap.Square); style.SetStartCap(System.Drawing.Drawing2D.LineCap.Square); break;
        }

        switch (outline.JoinType)
        {
            // Only mitered joins set a miter limit, fixed at 100.
            case JoinTypes.MiteredCorners: { style.SetLineJoin(System.Drawing.Drawing2D.LineJoin.Miter); style.SetMiterLimit(100.0f); break; }
            case JoinTypes.RoundCorners: style.SetLineJoin(System.Drawing.Drawing2D.LineJoin.Round); break;
            case JoinTypes.BeveledCorners: style.SetLineJoin(System.Drawing.Drawing2D.LineJoin.Bevel); break;
        }

        return style;
    }
}
