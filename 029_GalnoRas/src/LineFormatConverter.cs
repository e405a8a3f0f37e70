/*
 * Turns an Aspose.Slides effective line format into CSS declarations added to a
 * DeclarationCollection. Only a solid line fill produces a border, built from the dash style, the
 * width in points and the fill color including alpha; the other fill types add nothing.
 * Separately, a centered line alignment adds a centered flex position, whatever the fill.
 */
using System;
using System.Drawing;

/// <summary>
/// Line formats utilities.
/// </summary>
internal static class LineFormatConverter
{
    /// <summary>
    /// Converts the effective line format of a shape to CSS declarations.
    /// </summary>
    /// <param name="source">The effective line format.</param>
    /// <param name="target">CSS target to append styles to.</param>
    internal static void ConvertLineFormat(Aspose.Slides.ILineFormatEffectiveData source, DeclarationCollection target)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source), nameof(source));
        }
        if (target == null)
        {
            throw new ArgumentNullException(nameof(target), nameof(source));
        }

        // Each fill type other than Solid breaks out with no declaration, so for example a
        // gradient or picture line leaves target without a border.
        switch (source.FillFormat.FillType)
        {
            case Aspose.Slides.FillType.NotDefined:
                break;
            case Aspose.Slides.FillType.NoFill:
                break;
            case Aspose.Slides.FillType.Solid:
                // The color is read channel by channel into an RGBA PackedColor, keeping the alpha
                // channel.
                Color color = source.FillFormat.SolidFillColor;
                byte red = color.R;
                color = source.FillFormat.SolidFillColor;
                byte green = color.G;
                color = source.FillFormat.SolidFillColor;
                byte blue = color.B;
                color = source.FillFormat.SolidFillColor;
                PackedColor borderColor = PackedColor.FromArgb(red, green, blue, color.A);
                target.AddOrReplace(new BorderSet(
                    Convert(source.DashStyle),
                    BorderWidth.FromRaw(CssLength2.Create(source.Width, CssLength2.Unit.Point)),
                    BorderColor.FromRaw(borderColor)));
                break;
            case Aspose.Slides.FillType.Gradient:
                break;
            case Aspose.Slides.FillType.Picture:
                break;
            case Aspose.Slides.FillType.Pattern:
                break;
            case Aspose.Slides.FillType.Group:
                break;
        }
        // Only the center alignment is converted; any other alignment adds nothing to target.
        if (source.Alignment == Aspose.Slides.LineAlignment.Center)
        {
            target.AddOrReplace(new FlaggedValue<FlexPosition>(
                FlexPosition.FromPosition(
                    GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.OverflowPosition.None,
                    GalnoRas.HtmlCss.Css.DataTypes.FlexPositions.ContentPosition.Center),
                false));
        }
    }

    /// <summary>
    /// Maps the three dash styles that have a direct CSS counterpart; every other dash style falls
    /// back to a solid border.
    /// </summary>
    private static BorderStyle Convert(Aspose.Slides.LineDashStyle style)
    {
        switch (style)
        {
            case Aspose.Slides.LineDashStyle.Dash:
                return BorderStyle.FromToken(BorderStyle2.Dashed);
            case Aspose.Slides.LineDashStyle.Solid:
                return BorderStyle.FromToken(BorderStyle2.Solid);
            case Aspose.Slides.LineDashStyle.Dot:
                return BorderStyle.FromToken(BorderStyle2.Dotted);
            default:
                return BorderStyle.FromToken(BorderStyle2.Solid);
        }
    }
}
