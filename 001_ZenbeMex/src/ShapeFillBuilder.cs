/*
 * Converts a shape's fill into an AttributeBuilder for export, or returns null when there is
 * nothing to emit. Solid and background fills become a single solid colour. Pattern, texture and
 * picture fills become one attribute that holds whatever the exporter returns for the shape's
 * image. Shade-scale fills go through CreateGradientFill, which picks the angle and colour order
 * and adds the colour stops through the two stop helpers.
 */
using System;
using ZenbeMex.Drawing;

/// <summary>
/// Builds the fill attributes of a shape.
/// </summary>
internal static class ShapeFillBuilder
{
    /// <summary>
    /// Creates the fill attributes of a shape, or null if the shape has no supported fill.
    /// </summary>
    internal static AttributeBuilder CreateShapeFill(Shape shape, ShapeExporter exporter)
    {
        // A null shape and an unfilled shape both give null, so callers must treat null as "no
        // fill".
        if (shape == null || !shape.Filled)
            return null;

        ChoiceSetFourteen fillType = shape.GetFillData().GetFillType();

        switch (fillType)
        {
            case ChoiceSetFourteen.ShadeScale:
                return CreateGradientFill(shape);

            case ChoiceSetFourteen.Solid:
            // A background fill is written with the fore colour, exactly like a solid fill.
            case ChoiceSetFourteen.Background:
                AttributeBuilder style = new AttributeBuilder();
                style.SetSolid(shape.GetFillData().GetForeColor());
                return style;

            case ChoiceSetFourteen.Pattern:
            case ChoiceSetFourteen.Texture:
            case ChoiceSetFourteen.Picture:
                // The fill is exported as an image.
                string imageFill = exporter.ExportImageFill(shape);
                // A null or empty image reference produces no fill at all, not an attribute with
                // an empty value.
                if (string.IsNullOrEmpty(imageFill))
                    return null;

                AttributeBuilder texturedFillStyle = new AttributeBuilder();
                texturedFillStyle.AddAttribute(StringTable2.Lookup(-2076439827), imageFill);
                return texturedFillStyle;

            case ChoiceSetFourteen.Shade:
            case ChoiceSetFourteen.ShadeCenter:
            case ChoiceSetFourteen.ShadeShape:
            case ChoiceSetFourteen.ShadeTitle:
            case ChoiceSetFourteen.Other:
                // These fills are not supported.
                return null;

            default:
                return null;
        }
    }

    /// <summary>
    /// Creates linear gradient fill attributes from a Shape.
    /// </summary>
    private static AttributeBuilder CreateGradientFill(Shape shape)
    {
        double angle = shape.GetFillData().GetAngle();
        ColorValue2 foreColor = shape.GetFillData().GetForeColor();
        // Only the back colour is resolved against the shape through ColorConverter; the fore
        // colour is used as returned.
        ColorValue2 backColor = ColorConverter.ResolveColor(shape.GetFillData().GetBackColor(), shape);
        ArgumentList3 gradientArgs = new ArgumentList3();

        // The cast truncates toward zero, so -90.7 lands in the -90 case. Only 0, -90, -135 and
        // -45 are handled; any other angle adds no arguments, and the gradient is still set with
        // an empty list.
        switch ((int)angle)
        {
            // Worked angles: 0 becomes 180, -90 becomes 90, -135 becomes -45 and -45 becomes 45.
            case 0:
                angle += 180;
                gradientArgs.Add(new DoubleLiteral(angle));
                if (IsFullFocus(shape.GetFillData().GetFocus()))
                    AddFourStops(gradientArgs, foreColor, backColor);
                else
                    AddFourStops(gradientArgs, backColor, foreColor);
                break;
            case -90:
                angle += 180;
                gradientArgs.Add(new DoubleLiteral(angle));
                if (IsFullFocus(shape.GetFillData().GetFocus()))
                    AddThreeStops(gradientArgs, foreColor, backColor);
                else
                    AddThreeStops(gradientArgs, backColor, foreColor);
                break;
            case -135:
                angle += 90;
                gradientArgs.Add(new DoubleLiteral(angle));
                if (IsFullFocus(shape.GetFillData().GetFocus()))
                    AddThreeStops(gradientArgs, foreColor, backColor);
                else
                    AddThreeStops(gradientArgs, backColor, foreColor);
                break;
            case -45:
                angle += 90;
                gradientArgs.Add(new DoubleLiteral(angle));
                // Unlike the other cases, full focus at -45 puts the back colour first.
                if (IsFullFocus(shape.GetFillData().GetFocus()))
                    AddThreeStops(gradientArgs, backColor, foreColor);
                else
                    AddThreeStops(gradientArgs, foreColor, backColor);
                break;
        }

        AttributeBuilder gradientStyle = new AttributeBuilder();
        gradientStyle.SetGradient(gradientArgs);
        return gradientStyle;
    }

    private static bool IsFullFocus(double focus)
    {
        // Focus counts as full only when it is strictly within 1 of 100, so 99.5 is full but 99 is
        // not.
        return Math.Abs(focus - 100d) < 1d;
    }

    /// <summary>
    /// Stops alternate first, second, first, second; the three-stop form ends on first, so that
    /// gradient is symmetric around its middle.
    /// </summary>
    private static void AddFourStops(ArgumentList3 gradientArgs, ColorValue2 first, ColorValue2 second)
    {
        gradientArgs.Add(RgbColor2.FromColor(first));
        gradientArgs.Add(RgbColor2.FromColor(second));
        gradientArgs.Add(RgbColor2.FromColor(first));
        gradientArgs.Add(RgbColor2.FromColor(second));
    }

    private static void AddThreeStops(ArgumentList3 gradientArgs, ColorValue2 first, ColorValue2 second)
    {
        gradientArgs.Add(RgbColor2.FromColor(first));
        gradientArgs.Add(RgbColor2.FromColor(second));
        gradientArgs.Add(RgbColor2.FromColor(first));
    }
}
