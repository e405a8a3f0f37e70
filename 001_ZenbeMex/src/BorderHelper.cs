/*
 * Copies border settings from a property bag onto single borders, paragraph borders and shapes.
 * Every path builds one BorderSpec4 per side, through BorderSpec4.Create or a supplied
 * BorderFactory. It writes that spec only when IsResolved() returns false, so a resolved spec
 * leaves its target as it was. Shapes branch on markup language. VML shapes get a new Border per
 * side, stored under a numeric key. Other shapes take only the top spec as their stroke and widen
 * four drawing defaults by that stroke's weight.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class BorderHelper
{
    internal static void SetBorder(PropertyBag5 properties, BorderType borderType, Border border)
    {
        BorderSpec4 spec = BorderSpec4.Create(properties, borderType, false);
        if (!spec.IsResolved())
        {
            spec.ApplyTo(border);
        }
    }

    /// <summary>
    /// Each side is checked on its own, so a resolved side does not stop the others. The horizontal
    /// border is not touched here, unlike in SetParagraphBordersWith.
    /// </summary>
    internal static void SetParagraphBorders(PropertyBag5 properties, ParagraphFormat format)
    {
        BorderSpec4 left = BorderSpec4.Create(properties, BorderType.Left, false);
        if (!left.IsResolved())
        {
            left.ApplyTo(format.Borders.Left);
        }

        BorderSpec4 right = BorderSpec4.Create(properties, BorderType.Right, false);
        if (!right.IsResolved())
        {
            right.ApplyTo(format.Borders.Right);
        }

        BorderSpec4 top = BorderSpec4.Create(properties, BorderType.Top, false);
        if (!top.IsResolved())
        {
            top.ApplyTo(format.Borders.Top);
        }

        BorderSpec4 bottom = BorderSpec4.Create(properties, BorderType.Bottom, false);
        if (!bottom.IsResolved())
        {
            bottom.ApplyTo(format.Borders.Bottom);
        }
    }

    /// <summary>
    /// Follows the same per-side rule as SetParagraphBorders, but the specs come from factory.copw,
    /// and a fifth, horizontal border is set through the Borders indexer.
    /// </summary>
    internal static void SetParagraphBordersWith(PropertyBag5 properties, ParagraphFormat format, BorderFactory factory)
    {
        BorderSpec4 left = factory.copw(properties, BorderType.Left, false);
        if (!left.IsResolved())
        {
            left.ApplyTo(format.Borders.Left);
        }

        BorderSpec4 right = factory.copw(properties, BorderType.Right, false);
        if (!right.IsResolved())
        {
            right.ApplyTo(format.Borders.Right);
        }

        BorderSpec4 top = factory.copw(properties, BorderType.Top, false);
        if (!top.IsResolved())
        {
            top.ApplyTo(format.Borders.Top);
        }

        BorderSpec4 bottom = factory.copw(properties, BorderType.Bottom, false);
        if (!bottom.IsResolved())
        {
            bottom.ApplyTo(format.Borders.Bottom);
        }

        BorderSpec4 horizontal = factory.copw(properties, BorderType.Horizontal, false);
        if (!horizontal.IsResolved())
        {
            horizontal.ApplyTo(format.Borders[BorderType.Horizontal]);
        }
    }

    internal static void SetShapeBorders(PropertyBag5 properties, Shape shape)
    {
        if (shape.MarkupLanguage == ShapeMarkupLanguage.Vml)
        {
            SetVmlBorders(properties, shape);
        }
        else
        {
            SetDmlBorders(properties, shape);
        }
    }

    /// <summary>
    /// Pairs each side with the key that fekm stores its border under.
    /// </summary>
    private static void SetVmlBorders(PropertyBag5 properties, Shape shape)
    {
        SetVmlBorder(properties, shape, BorderType.Top, 4106);
        SetVmlBorder(properties, shape, BorderType.Right, 4109);
        SetVmlBorder(properties, shape, BorderType.Bottom, 4108);
        SetVmlBorder(properties, shape, BorderType.Left, 4107);
    }

    private static void SetVmlBorder(PropertyBag5 properties, Shape shape, BorderType borderType, int key)
    {
        BorderSpec4 spec = BorderSpec4.Create(properties, borderType, false);
        if (!spec.IsResolved())
        {
            // The spec is applied to a new Border, which is then handed to the shape under the
            // given key. Nothing is stored for a resolved spec.
            Border border = new Border();
            spec.ApplyTo(border);
            shape.fekm(key, border);
        }
    }

    private static void SetDmlBorders(PropertyBag5 properties, Shape shape)
    {
        // Only the top spec is read, and it drives the whole stroke.
        BorderSpec4 spec = BorderSpec4.Create(properties, BorderType.Top, false);
        if (!spec.IsResolved())
        {
            spec.ApplyStroke(shape.Stroke);
            // The insets grow only when the stroke is on, and this is checked after ApplyStroke,
            // so the spec's setting decides it.
            if (shape.Stroke.On)
            {
                DrawingDefaults defaults = shape.fepd();
                int firstInset = (int)defaults.GetValueOrDefault(4143);
                int secondInset = (int)defaults.GetValueOrDefault(4145);
                int thirdInset = (int)defaults.GetValueOrDefault(4144);
                int fourthInset = (int)defaults.GetValueOrDefault(4146);
                // All four stored values are raised by the same converted weight. For example, a
                // stored 100 with dprz giving 20 becomes 120.
                int weight = UnitConverter.dprz(shape.Stroke.Weight);
                defaults.SetValue(4143, firstInset + weight);
                defaults.SetValue(4145, secondInset + weight);
                defaults.SetValue(4144, thirdInset + weight);
                defaults.SetValue(4146, fourthInset + weight);
            }
        }
    }
}
