/*
 * Maps a shape's effective line format to CSS declarations. A solid line fill becomes one border
 * value built from the dash style, the width in points and the fill color. A centered line
 * alignment also adds a justify-content value.
 */
using Aspose.Slides;
using GalnoRas.Editor.HtmlCss.Css.DataTypes;
using System;

/// <summary>
/// (Internal use only) Converts the line formatting of a slide shape into CSS declarations.
/// </summary>
internal static class LineFormatConverter
{
    internal static void WriteLineFormat(ILineFormatEffectiveData lineFormat, CssDeclarationBlock declaration)
    {
        // A null for either argument throws before any declaration is added.
        if (lineFormat == null)
        {
            throw new ArgumentNullException("lineFormat", "Internal error - Input element image stream cannot be NULL");
        }
        if (declaration == null)
        {
            throw new ArgumentNullException("declaration", "Internal error - Input element image stream cannot be NULL");
        }

        // Any fill type other than solid adds no border at all.
        if (lineFormat.FillFormat.FillType == FillType.Solid)
        {
            System.Drawing.Color color = lineFormat.FillFormat.SolidFillColor;
            // The width is read as points, so 1.5 gives a 1.5pt border. The alpha channel is
            // passed on, so a translucent line keeps its transparency.
            declaration.AddOrReplace(new Border3(
                GetBorderStyles(lineFormat.DashStyle),
                BorderWidth.FromLength(Length.FromValueWithUnit(lineFormat.Width, Length.Unit.Pt)),
                BorderColor2.FromArgbColor(ArgbColor.FromRgba(color.R, color.G, color.B, color.A))));
        }

        if (lineFormat.Alignment == LineAlignment.Center)
        {
            declaration.AddOrReplace(JustifyContentValue.FromPosition(DrawingMode.Center, RenderQuality.Default));
        }
    }

    /// <summary>
    /// Only Dash, Solid and Dot have their own mapping. Every other dash style, such as dash-dot,
    /// becomes solid.
    /// </summary>
    private static BorderStyles GetBorderStyles(LineDashStyle dashStyle)
    {
        switch (dashStyle)
        {
            case LineDashStyle.Dash:
                return BorderStyles.FromStyle(BorderStyle3.Dashed);
            case LineDashStyle.Solid:
                return BorderStyles.FromStyle(BorderStyle3.Solid);
            case LineDashStyle.Dot:
                return BorderStyles.FromStyle(BorderStyle3.Dotted);
            default:
                return BorderStyles.FromStyle(BorderStyle3.Solid);
        }
    }
}
